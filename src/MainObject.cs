/*
 * Plays the main screen's entrance animation each time the object is enabled. It resets each
 * element to a start pose, then tweens it in with staggered delays. When the left banner finishes
 * sliding in, it starts endless looping pulses. A random pick decides which of the two buttons
 * gets which sprite and click handler.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class MainObject : MonoBehaviour
{
    [SerializeField] RectTransform flag;
    [SerializeField] RectTransform ddabongRate;
    [SerializeField] RectTransform title;

    [SerializeField] RectTransform smallBG;
    [SerializeField] RectTransform playbtn;
    [SerializeField] RectTransform setting;

    [SerializeField] RectTransform characterImage;

    [SerializeField] RectTransform ddabongRageImgTrans;
    [SerializeField] Image ddabongRateImg;

    [SerializeField] Sprite ddabongSprite;
    [SerializeField] Sprite rateSprite;

    [SerializeField] Button mainDDabongBtn;
    [SerializeField] Text mainFlagText1;
    [SerializeField] Text mainFlagText2;

    [SerializeField] Image settingDDabongImg;
    [SerializeField] Button settingDDabongBtn;

    [SerializeField] GameObject ddabongObj;
    [SerializeField] GameObject restoreObj;

    void OnEnable()
    {
        // Start poses are set in OnEnable, not Awake, so the entrance replays on every enable.
        flag.localRotation = Quaternion.Euler(90, 0, 0);

        // The title starts squashed on x and above the screen. At 0.3 s it drops to y 830 over 0.2
        // s, then widens to full scale after another 0.1 s.
        title.localScale = new Vector3(0.01f, 1, 1);
        title.anchoredPosition3D = new Vector3(0, 1400, 0);

        //밑으로 내려옴
        title.DOAnchorPosY(830, 0.2f).SetDelay(0.3f).OnComplete(() =>
        {
            //스케일 키우기
            title.DOScale(1, 0.2f).SetDelay(0.1f);
        });

        characterImage.localRotation = Quaternion.Euler(90, 0, 0);

        characterImage.DOLocalRotateQuaternion(Quaternion.identity, 1.7f).SetEase(Ease.OutElastic).SetDelay(0.1f);

        playbtn.localScale = Vector3.zero;
        playbtn.DOScale(1f, 0.4f).SetEase(Ease.OutBack).SetDelay(0.5f);

        ddabongRate.anchoredPosition3D = new Vector3(-1000, -834, 0);
        setting.anchoredPosition3D = new Vector3(1000, -834, 0);

        // This slide ends at 0.6 + 0.3 = 0.9 s, the moment AnimationOver starts the looping
        // effects.
        ddabongRate.DOAnchorPosX(-440, 0.3f).SetDelay(0.6f).OnComplete(AnimationOver);
        setting.DOAnchorPosX(440, 0.3f).SetDelay(0.6f);

        // The integer overload excludes the upper bound, so rand is 0 or 1 with even odds.
        int rand = Random.Range(0, 2);

        if (rand == 0)
        {
            ddabongRateImg.sprite = ddabongSprite;
            settingDDabongImg.sprite = rateSprite;

            // Listeners are cleared first so repeated enables don't pile up handlers on one click.
            mainDDabongBtn.onClick.RemoveAllListeners();
            mainDDabongBtn.onClick.AddListener(UIMainManager.Instance.OpenFaceBook);

            settingDDabongBtn.onClick.RemoveAllListeners();
            settingDDabongBtn.onClick.AddListener(UIMainManager.Instance.OpenRate);

            mainFlagText1.text = "游侠网汉化";
            mainFlagText2.text = ":P";
        }
        else
        {
            ddabongRateImg.sprite = rateSprite;
            settingDDabongImg.sprite = ddabongSprite;

            settingDDabongBtn.onClick.RemoveAllListeners();
            settingDDabongBtn.onClick.AddListener(UIMainManager.Instance.OpenFaceBook);

            mainDDabongBtn.onClick.RemoveAllListeners();
            mainDDabongBtn.onClick.AddListener(UIMainManager.Instance.OpenRate);

            mainFlagText1.text = "游侠网汉化";
            mainFlagText2.text = ":^)";
        }

        restoreObj.SetActive(true);
        ddabongObj.SetActive(false);
    }

    //깃발 쫄쫄쫄, 배너 두근두근
    void AnimationOver()
    {
        // Kills the infinite loops from an earlier enable before new tweens start, so two loops
        // never run on one target.
        flag.DOKill();
        ddabongRageImgTrans.DOKill();
        flag.DOLocalRotateQuaternion(Quaternion.identity, 0.6f).OnComplete(() =>
        {
            // A loop count of -1 with Yoyo makes the scale swing between its current value and
            // 1.04 without end.
            flag.DOScale(1.04f, 0.3f).SetEase(Ease.InQuad).SetLoops(-1, LoopType.Yoyo);
        });

        ddabongRageImgTrans.DOScale(1.1f, 0.25f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }
}
