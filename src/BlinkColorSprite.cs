/*
 * Blinks a SpriteRenderer by repeatedly blending its colour between targetColor and originalColor,
 * one direction per blinkIntervalTime, with a pause of blinkStopTime at each end. Awake finds the
 * renderer on this object or a child, and the coroutine runs from enable to disable.
 */
using UnityEngine;
using System.Collections;

public class BlinkColorSprite : MonoBehaviour
{
    public float blinkIntervalTime = 0.2f;
    public float blinkStopTime = 0.05f;
    public Color originalColor = Color.white;
    public Color targetColor = Color.red;

    SpriteRenderer mySprite;
        
    float blinkTotalTime = 0;
    bool visibleOn = false;

    // Use this for initialization
    void Awake()
    {
        mySprite = GetComponent<SpriteRenderer>();
        if (mySprite == null)
        {
            mySprite = GetComponentInChildren<SpriteRenderer>();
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

        if (mySprite != null)
        {
            newColor = mySprite.color;
        }

        while (true)
        {
            blinkTotalTime += Time.deltaTime;

            // Example: with the defaults, the first half blends from red to white over 0.2 s and
            // then holds for 0.05 s, so a full red-white-red cycle takes about 0.5 s.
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

            if (mySprite != null)
            {
                mySprite.color = newColor;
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
