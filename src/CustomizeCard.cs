/*
 * Drives one hero card in the selection carousel. SetCharacter picks the hero's front artwork,
 * class emblem, coin price and in-app price. It then calls CheckCardStatus, which reads ownership
 * from PlayerInfo to tint the art and set isHave and isCanBuy. Every enable puts the card
 * face-down at normal size with its button off. FocusOn and FocusOff tween scale and rotation, and
 * a coroutine waits for the turn to pass a fixed angle before it shows or hides the face contents.
 * Both the card's own button and the info button call CardCenterChecker.InfoPopupOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Expects a Button on the same object and a CardCenterChecker on this object or a parent, for the
/// listeners wired in Awake.
/// </summary>
public class CustomizeCard : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake; every tween and every coroutine angle check below reads this field.
    /// </summary>
    [HideInInspector]
    public Transform transform;
    public bool isInAppItem;
    /// <summary>
    /// isHave and isCanBuy are written only by CheckCardStatus.
    /// </summary>
    public bool isHave;
    public bool isCanBuy;
    /// <summary>
    /// Found in Awake and enabled only while the card is focused, so a click opens the popup only
    /// from the focused card.
    /// </summary>
    Button myButton;
    public Button infoButton;
    public Image myImage;
    public Image bgImage;
    public GameObject maskImage;
    public Image emblemImage;
    public Text textImage;
    /// <summary>
    /// Set by SetCharacter; its integer value also drives the buy-order check in CheckCardStatus.
    /// </summary>
    public CHARACTERTYPE myType;
    /// <summary>
    /// Class emblems, one of which SetCharacter assigns per hero.
    /// </summary>
    [SerializeField]
    Sprite allIcon;
    [SerializeField]
    Sprite meleeIcon;
    [SerializeField]
    Sprite magicIcon;
    /// <summary>
    /// Background sprites, swapped by OnEnable and the two turn coroutines.
    /// </summary>
    [SerializeField]
    Sprite cardFront;
    [SerializeField]
    Sprite cardBack;
    /// <summary>
    /// Front artwork per hero, copied into reservefront by SetCharacter; a slot left empty keeps
    /// whatever reservefront held before.
    /// </summary>
    [Header("CharacterType")]
    [SerializeField]
    private Sprite archerCard;
    [SerializeField]
    private Sprite babarianCard;
    [SerializeField]
    private Sprite berserkerCard;
    [SerializeField]
    private Sprite druidCard;
    [SerializeField]
    private Sprite elementalCard;
    [SerializeField]
    private Sprite fighterCard;
    [SerializeField]
    private Sprite grimreaperCard;
    [SerializeField]
    private Sprite healerCard;
    [SerializeField]
    private Sprite jokerCard;
    [SerializeField]
    private Sprite mageCard;
    [SerializeField]
    private Sprite mageWarriorCard;
    [SerializeField]
    private Sprite musicanCard;
    [SerializeField]
    private Sprite necroCard;
    [SerializeField]
    private Sprite thiefCard;
    [SerializeField]
    private Sprite warriorCard;

    /// <summary>
    /// Coin price, held as an Anti-Cheat Toolkit ObscuredInt so the value stays encoded in memory;
    /// SetCharacter overwrites both prices, and these starting values remain only for a type it has
    /// no case for.
    /// </summary>
    public ObscuredInt myPrice = 500;
    public float myInappPrice = 0.99f;

    /// <summary>
    /// Null when no CardCenterChecker is found, in which case Awake adds no popup listeners.
    /// </summary>
    private CardCenterChecker ccc;

    /// <summary>
    /// Front artwork held back until the card turns face up; only SetCharacter sets it, so it must
    /// run before the first flip.
    /// </summary>
    private Sprite reservefront;

    /// <summary>
    /// Scale 1 is the face-down rest size; 1.5 makes the focused card half again as large.
    /// </summary>
    private float focusOffScale = 1.0f;
    private float focusOnScale = 1.5f;

    public bool Buy()
    {
        return true;
    }

    void Awake()
    {
        isInAppItem = true;
        // Awake runs before OnEnable, which already uses this transform.
        transform = GetComponent<Transform>();
        // GetComponentInParent checks this object first, then walks up the parents.
        ccc = GetComponentInParent<CardCenterChecker>();
        //Card의 버튼은 InfoPopup으로 정의.
        myButton = GetComponent<Button>();
        if (ccc != null)
        {
            myButton.onClick.AddListener(ccc.InfoPopupOn);
        }
        
        // The info button stays hidden until TurnCardCoroutine shows it on a face-up card.
        if (infoButton)
        {
            infoButton.gameObject.SetActive(false);
            if (ccc != null)
            {
                infoButton.onClick.AddListener(ccc.InfoPopupOn);
            }
        }
    }
    /// <summary>
    /// Resets the card to its face-down rest state each time it is enabled, whatever state it was
    /// left in.
    /// </summary>
    void OnEnable()
    {
        transform.localScale = new Vector3(focusOffScale, focusOffScale, focusOffScale);
        transform.localRotation = Quaternion.Euler(0, 180, 0);
        // Mask, text and background are reset only when myImage is assigned, the same gate the
        // turn coroutines use for these objects.
        if (myImage)
        {
            if (maskImage)
            {
                maskImage.SetActive(false);
            }
            if(textImage)
            {
                textImage.gameObject.SetActive(false);
            }
            if(bgImage)
            {
                bgImage.sprite = cardBack;
            }
            
        }
        if (infoButton)
        {
            infoButton.gameObject.SetActive(false);
        }
        
        if (emblemImage)
        {
            emblemImage.gameObject.SetActive(false);
        }
        if (myButton)
        {
            myButton.enabled = false;
        }
    }

    /// <summary>
    /// Both tweens last 0.6 seconds; the rotation uses SetUpdate(true), so it runs independently of
    /// Time.timeScale, while the scale tween does not.
    /// </summary>
    public void FocusOn()
    {
        // Stops a pending TurnOffCardCoroutine, so it cannot hide the face after this flip has
        // started.
        StopAllCoroutines();
        transform.DOScale(focusOnScale, 0.6f).SetEase(Ease.OutCubic);
        transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 0.6f).SetUpdate(true).SetEase(Ease.OutBack);
        StartCoroutine(TurnCardCoroutine());
        if (myButton)
        {
            // The button is enabled when the flip starts, not when the face appears.
            myButton.enabled = true;
        }
    }

    public void FocusOff()
    {
        // Stops a pending TurnCardCoroutine, so it cannot show the face after the card has started
        // turning away.
        StopAllCoroutines();
        transform.DOScale(focusOffScale, 0.6f).SetEase(Ease.OutCubic);
        transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 180, 0), 0.6f).SetUpdate(true).SetEase(Ease.OutBack);
        StartCoroutine(TurnOffCardCoroutine());
        if (myButton)
        {
            myButton.enabled = false;
        }
    }

    /// <summary>
    /// Replays the grow animation on a card that already faces up. It snaps to scale 1 and front
    /// rotation, kills running tweens, then grows to 1.5 again. Unlike FocusOn, it neither stops
    /// coroutines nor touches the button.
    /// </summary>
    public void FocusReOn()
    {
        transform.localScale = new Vector3(focusOffScale, focusOffScale, focusOffScale);
        transform.localRotation = Quaternion.identity;
        // Killing after the snap stops any running scale or rotation tween from overwriting the
        // snapped values on its next update.
        transform.DOKill();
        transform.DOScale(focusOnScale, 0.6f).SetEase(Ease.OutCubic);
        transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 0.6f).SetUpdate(true).SetEase(Ease.OutBack);
        // Rotation is already identity, so the wait passes on its first check and the face shows
        // at once.
        StartCoroutine(TurnCardCoroutine());
    }

    /// <summary>
    /// For a turn of θ about Y, the quaternion's y component is sin(θ/2): 1 at 180 degrees and 0.5
    /// at 60 degrees. Waiting for y ≤ 0.5 therefore shows the face after the card has turned 120 of
    /// its 180 degrees.
    /// </summary>
    IEnumerator TurnCardCoroutine()
    {
        yield return new WaitUntil(()=> transform.localRotation.y <= 0.5f);
        if (emblemImage)
        {
            emblemImage.gameObject.SetActive(true);
        }
        if (infoButton)
        {
            infoButton.gameObject.SetActive(true);
        }
        if (myImage)
        {
            if (maskImage)
            {
                maskImage.SetActive(true);
            }
            if (textImage)
            {
                textImage.gameObject.SetActive(true);
            }
            // The hero artwork is applied here, during the turn, not in SetCharacter.
            myImage.sprite = reservefront;
            if (bgImage)
            {
                bgImage.sprite = cardFront;
            }
        }
    }

    /// <summary>
    /// Mirror of TurnCardCoroutine: it waits until y rises above 0.5, which is past 60 degrees on
    /// the way to 180, then hides the face details. myImage.sprite keeps the hero artwork.
    /// </summary>
    IEnumerator TurnOffCardCoroutine()
    {
        yield return new WaitUntil(() => transform.localRotation.y > 0.5f);
        if (emblemImage)
        {
            emblemImage.gameObject.SetActive(false);
        }
        if (infoButton)
        {
            infoButton.gameObject.SetActive(false);
        }
        if (myImage)
        {
            if (maskImage)
            {
                maskImage.SetActive(false);
            }
            if (textImage)
            {
                textImage.gameObject.SetActive(false);
            }
            if (bgImage)
            {
                bgImage.sprite = cardBack;
            }
        }
    }

    public void CheckCardStatus()
    {
        // An owned hero shows in full colour; this branch leaves isCanBuy as it was.
        if (PlayerInfo.Instance.CheckUnLockCharacter(myType))
        {
            myImage.color = Color.white;
            isHave = true;
        }
        else
        {
            // A locked hero is darkened with the colour from myColor.GetColor(40, 40, 40, 255). It
            // can be bought only when every CHARACTERTYPE value below its own, down to 1, is
            // unlocked.
            myImage.color = myColor.GetColor(40, 40, 40, 255);
            isCanBuy = true;
            // Example: for a type whose value is 4, the loop checks 3, 2 and 1 and stops at the
            // first locked one. Value 0 is never checked, and for values 0 or 1 the loop does not
            // run, so isCanBuy stays true.
            for (int i = (int)myType - 1; i > 0; i--)
            {

                if (!PlayerInfo.Instance.CheckUnLockCharacter((CHARACTERTYPE)i))
                {
                    isCanBuy = false;
                    break;
                }
            }
            isHave = false;
        }
    }

    /// <summary>
    /// Sets every type-dependent value and then refreshes ownership, so one call is enough after
    /// choosing a hero. The emblem per type is the same as in CardInfoPopup.SetCharacter.
    /// </summary>
    public void SetCharacter(CHARACTERTYPE type)
    {
        myType = type;
        if (textImage)
        {
            textImage.text = PlayerInfo.Instance.GetCharacterTypeText(myType);
        }
        // Coin prices come in three tiers, each paired with an in-app price: 500 or 1000 coins
        // with 0.99, and 1500 with 1.99. Example: JOKER gets the all emblem, 1500 coins and 1.99.
        // A type without a case keeps the previous sprite, emblem and prices.
        switch (myType)
        {
            case CHARACTERTYPE.MAGE:
                if (mageCard)
                {
                    reservefront = mageCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                myPrice = 500;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.BERSERKER:
                if (berserkerCard)
                {
                    reservefront = berserkerCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                myPrice = 1000;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.WARRIOR:
                if (warriorCard)
                {
                    reservefront = warriorCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                myPrice = 500;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.ARCHER:
                if (archerCard)
                {
                    reservefront = archerCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                myPrice = 500;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.HEALER:
                if (healerCard)
                {
                    reservefront = healerCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                myPrice = 1000;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.THIEF:
                if (thiefCard)
                {
                    reservefront = thiefCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                myPrice = 500;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.GRIMREAPER:
                if (grimreaperCard)
                {
                    reservefront = grimreaperCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                myPrice = 1000;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.JOKER:
                if (jokerCard)
                {
                    reservefront = jokerCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = allIcon;
                }
                myPrice = 1500;
                myInappPrice = 1.99f;
                break;
            case CHARACTERTYPE.NECRO:
                if (necroCard)
                {
                    reservefront = necroCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                myPrice = 1500;
                myInappPrice = 1.99f;
                break;
            case CHARACTERTYPE.BABARIAN:
                if (babarianCard)
                {
                    reservefront = babarianCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                myPrice = 500;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.DRUID:
                if (druidCard)
                {
                    reservefront = druidCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                myPrice = 1000;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.ELEMENTALMASTER:
                if (elementalCard)
                {
                    reservefront = elementalCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                myPrice = 1500;
                myInappPrice = 1.99f;
                break;
            case CHARACTERTYPE.MAGEWARRIOR:
                if (mageWarriorCard)
                {
                    reservefront = mageWarriorCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = allIcon;
                }
                myPrice = 1500;
                myInappPrice = 1.99f;
                break;
            case CHARACTERTYPE.MUSICIAN:
                if (musicanCard)
                {
                    reservefront = musicanCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                myPrice = 1000;
                myInappPrice = 0.99f;
                break;
            case CHARACTERTYPE.FIGHTER:
                if (fighterCard)
                {
                    reservefront = fighterCard;
                }
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                myPrice = 500;
                myInappPrice = 0.99f;
                break;

        }
        // Runs last, so the tint and flags reflect the myType just assigned.
        CheckCardStatus();
    }


}
