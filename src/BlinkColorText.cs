/*
 * Blinks a UI Text by blending its colour between targetColor and originalColor each
 * blinkIntervalTime, pausing blinkStopTime at each end. It also copies the resulting alpha onto an
 * Outline or Outline8 on the same object, so the outline fades with the text. Awake finds the
 * components, and the coroutine starts on enable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BlinkColorText : MonoBehaviour
{
    public float blinkIntervalTime = 0.7f;
    public float blinkStopTime = 0.2f;
    public bool isUnScaledTime = true;
    public Color originalColor = Color.white;
    public Color targetColor = Color.white;

    Text myText;
    Outline8 outline8;
    float blinkTotalTime = 0;
    Outline outline;
    bool visibleOn = false;

    // Use this for initialization
    void Awake()
    {
        myText = GetComponent<Text>();
        if (myText == null)
        {
            myText = GetComponentInChildren<Text>();
        }

        outline = GetComponent<Outline>();
        outline8 = GetComponent<Outline8>();
    }

    //active 상태가 되면 다시 초기화 시켜주기
    void OnEnable()
    {
        StopCoroutine("BlinkCoroutine");
        StartCoroutine("BlinkCoroutine");
    }

    //효과 컴포넌트 코루틴 발생
    IEnumerator BlinkCoroutine()
    {
        Color newColor = Color.white;
        object wait = null;
        // With isUnScaledTime, both the blend and the pause use real time, so the text keeps
        // blinking when Time.timeScale is 0; the wait is typed object so either yield instruction
        // fits.
        if (isUnScaledTime)
        {
            wait = new WaitForSecondsRealtime(blinkStopTime);
        }
        else
        {
            wait = new WaitForSeconds(blinkStopTime);
        }
        
        if (myText != null)
        {
            newColor = myText.color;
        }

        while (true)
        {
            if (isUnScaledTime)
            {
                blinkTotalTime += Time.unscaledDeltaTime;
            }
            else
            {
                blinkTotalTime += Time.deltaTime;
            }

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

            if (myText != null)
            {
                myText.color = newColor;
            }
            // Only alpha is copied; the outline keeps its own RGB.
            if (outline)
            {
                Color effect = outline.effectColor;
                effect.a = newColor.a;
                outline.effectColor = effect;
            }
            if (outline8)
            {
                Color effect = outline8.effectColor;
                effect.a = newColor.a;
                outline8.effectColor = effect;
            }

            // The frame that toggles has already drawn ratio 1, so each half ends exactly on its
            // end colour before the pause.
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
