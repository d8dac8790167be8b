/*
 * Plays the intro of a "one more" choice popup and handles its two buttons. On enable it blocks
 * touches, freezes game time, fades in a dark background, pops in the banner and flips two
 * face-down cards over. A coroutine watches each flip and reveals that card's face, mask and text
 * once it passes edge-on. The no button ends the game, and the yes button asks for a reward video.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OneMorePopup : MonoBehaviour
{
    public Image backGround;
    public RectTransform noCard;
    public RectTransform yesCard;
    public RectTransform banner;
    /// <summary>
    /// Filled from the card RectTransforms in OnEnable and kept for later enables.
    /// </summary>
    Image noImg;
    Image yesImg;
    public Image noImgMask;
    public Image yesImgMask;
    public GameObject noTextObject;
    public GameObject yesTextObject;


    public Sprite noSprite;
    public Sprite yesSprite;
    public Sprite frontSprite;
    public Sprite backSprite;

    void OnEnable()
    {
        UIManager.Instance.TouchBlockOn();
        backGround.color = new Color(0f, 0f, 0f, 0f);
        backGround.DOColor(new Color(0f, 0f, 0f, 0.85f), 0.15f).SetUpdate(true);
        // With timeScale at 0, scaled-time tweens would never advance, so every tween here uses
        // SetUpdate(true) to run on unscaled time.
        Time.timeScale = 0f;

        // The lookup runs only while the cache is empty, so later enables reuse the same Image.
        if (noCard != null && noImg == null)
        {
            noImg = noCard.GetComponent<Image>();
        }
        if (yesCard != null && yesImg == null)
        {
            yesImg = yesCard.GetComponent<Image>();
        }
        if (yesImgMask)
        {
            yesImgMask.gameObject.SetActive(false);
        }
        if (noImgMask)
        {
            noImgMask.gameObject.SetActive(false);
        }

        // Each enable resets both cards to the back face, hides their masks and texts, and so
        // replays the reveal.
        if (backSprite)
        {
            if (noImg)
            {
                noImg.sprite = backSprite;
            }
            if (yesImg)
            {
                yesImg.sprite = backSprite;
            }
        }
        if (noTextObject)
        {
            noTextObject.SetActive(false);
        }
        if (yesTextObject)
        {
            yesTextObject.SetActive(false);
        }

        banner.localScale = new Vector3(0f, 1f, 1f);
        banner.DOScale(1f, 0.25f).SetDelay(0.35f).SetEase(Ease.OutBack).SetUpdate(true);

        // Rotating 180 degrees on Y shows each card from behind, and the tweens below turn it back
        // to identity.
        noCard.localRotation = Quaternion.Euler(0f, 180f, 0f);
        yesCard.localRotation = Quaternion.Euler(0f, 180f, 0f);

        StartCoroutine(CardTurn());

        noCard.DOLocalRotateQuaternion(Quaternion.identity, 0.5f).SetEase(Ease.OutCubic).SetUpdate(true).SetDelay(0.45f);
        // The yes card starts 0.1s later and finishes last, at 0.55 + 0.5 = 1.05s, so touches are
        // unblocked only after both flips end.
        yesCard.DOLocalRotateQuaternion(Quaternion.identity, 0.5f).SetEase(Ease.OutCubic).SetUpdate(true).SetDelay(0.55f).OnComplete(() => { UIManager.Instance.TouchBlockOff(); });
    }

    IEnumerator CardTurn()
    {
        // The Y angle falls from 180 toward 0 during the flip, and at 90 the card is edge-on,
        // which hides the sprite swap. WaitUntil is checked every frame, so it still runs with
        // timeScale at 0.
        yield return new WaitUntil(() => noCard.localRotation.eulerAngles.y <= 90f);
        if (noSprite != null)
        {
            noImg.sprite = frontSprite;
        }
        if (noImgMask)
        {
            noImgMask.gameObject.SetActive(true);
            noImgMask.sprite = noSprite;
        }
        if (noTextObject)
        {
            noTextObject.SetActive(true);
        }


        // This waits only after the no card is revealed, which matches the no card starting its
        // flip first.
        yield return new WaitUntil(() => yesCard.localRotation.eulerAngles.y <= 90f);
        if (yesSprite != null)
        {
            yesImg.sprite = frontSprite;
        }
        if (yesImgMask)
        {
            yesImgMask.gameObject.SetActive(true);
            yesImgMask.sprite = yesSprite;
        }
        if (yesTextObject)
        {
            yesTextObject.SetActive(true);
        }
    }

    public void OneMoreNo()
    {
        GameManager.Instance.GameOver(true);
    }
    public void OneMoreYes()
    {
        // With no network, tapping yes does nothing and the popup stays open.
        if (Application.internetReachability != NetworkReachability.NotReachable)
            ADSManager.Instance.ShowRewardVideo(REWAREDTYPE.ONEMORE);
    }
}
