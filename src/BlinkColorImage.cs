/*
 * Blinks a UI Image by repeatedly blending its colour between targetColor and originalColor, one
 * direction per blinkIntervalTime, with a pause of blinkStopTime at each end. Awake finds the
 * Image on this object or a child, and the coroutine runs from enable to disable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BlinkColorImage : MonoBehaviour
{
    public float blinkIntervalTime = 0.7f;
    public float blinkStopTime = 0.2f;
    public Color originalColor = Color.white;
    public Color targetColor = Color.white;

    Image myImage;
        
    float blinkTotalTime = 0;
    bool visibleOn = false;

    // Use this for initialization
    void Awake()
    {
        myImage = GetComponent<Image>();
        if (myImage == null)
        {
            myImage = GetComponentInChildren<Image>();
        }
    }

    //active 상태가 되면 다시 초기화 시켜주기
    void OnEnable()
    {
        StartCoroutine("BlinkCoroutine");
    }

    //non active 상태가 되면 코루틴 종료
    void OnDisable()
    {
        StopCoroutine("BlinkCoroutine");
    }

    //효과 컴포넌트 코루틴 발생
    IEnumerator BlinkCoroutine()
    {
        Color newColor = Color.white;
        // The wait is built once, so a change to blinkStopTime takes effect only when the
        // coroutine restarts.
        WaitForSeconds wait = new WaitForSeconds(blinkStopTime);

        if (myImage != null)
        {
            newColor = myImage.color;
        }

        while (true)
        {
            blinkTotalTime += Time.deltaTime;

            // Example: with an interval of 0.7 at 60 frames a second, ratio reaches 0.5 after
            // about 0.35 s and 1 after 0.7 s, when the direction flips.
            float ratio = Mathf.Clamp01(blinkTotalTime / blinkIntervalTime);

            Color toColor = originalColor;
            Color fromColor = targetColor;

            if (visibleOn == false)
            {
                toColor = originalColor;
                fromColor = targetColor;
            }
            else
            {
                toColor = targetColor;
                fromColor = originalColor;
            }
            newColor = Color.Lerp(fromColor, toColor, ratio);

            if (myImage != null)
            {
                myImage.color = newColor;
            }

            if (blinkTotalTime >= blinkIntervalTime)
            {
                blinkTotalTime = 0;
                visibleOn = !visibleOn;
                yield return wait;
            }
            yield return null;
        }
    }
}
