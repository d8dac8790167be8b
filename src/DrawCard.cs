/*
 * Shows a drawn hero card. SetCharacter takes a class type directly and sets the card's portrait,
 * emblem and name the same way the selectable card does, with no button or selection state.
 * OnEnable restores full size and untinted graphics each time the card is shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DrawCard : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake by GetComponent&lt;Transform&gt;(). It hides the inherited transform
    /// property, so code in this class reads this field, which stays null until Awake runs.
    /// </summary>
    [HideInInspector] public Transform transform;
    /// <summary>
    /// Null unless the object carries a RectTransform, because the as cast yields null on a
    /// mismatch.
    /// </summary>
    [HideInInspector] public RectTransform rectTransform;
    public Image myImage;
    public Image maskImage;
    public Image bgImage;
    public Text textImage;

    /// <summary>
    /// One portrait per class; SetCharacter keeps the current picture when the matching sprite is
    /// unassigned.
    /// </summary>
    [SerializeField]
    [Header("CharacterType")]
    private Sprite archerCard;
    [SerializeField] private Sprite babarianCard;
    [SerializeField] private Sprite berserkerCard;
    [SerializeField] private Sprite druidCard;
    [SerializeField] private Sprite elementalCard;
    [SerializeField] private Sprite fighterCard;
    [SerializeField] private Sprite grimreaperCard;
    [SerializeField] private Sprite healerCard;
    [SerializeField] private Sprite jokerCard;
    [SerializeField] private Sprite mageCard;
    [SerializeField] private Sprite mageWarriorCard;
    [SerializeField] private Sprite musicanCard;
    [SerializeField] private Sprite necroCard;
    [SerializeField] private Sprite thiefCard;
    [SerializeField] private Sprite warriorCard;
    /// <summary>
    /// The emblem image and its three sprites: magic, melee, and the all emblem used by Joker and
    /// Magewarrior.
    /// </summary>
    public Image emblemImg;
    public Sprite magicEmblem;
    public Sprite meleeEmblem;
    public Sprite allEmblem;

    /// <summary>
    /// The type last given to SetCharacter; it drives the switch below.
    /// </summary>
    public CHARACTERTYPE myCharType;
    private void Awake()
    {
        transform = GetComponent<Transform>();
        rectTransform = transform as RectTransform;

        // Only the portrait falls back to this object's Image. The mask, background, emblem and
        // text must be assigned, because OnEnable writes to them without checks.
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        // Resets scale to 1 and all graphics to white, then sets the name text to the fixed RGBA
        // color (205, 168, 88, 255).
        transform.localScale = Vector3.one;
        myImage.color = Color.white;
        bgImage.color = Color.white;
        maskImage.color = Color.white;
        emblemImg.color = Color.white;
        textImage.color = myColor.GetColor(205, 168, 88, 255);
    }

    public void SetCharacter(CHARACTERTYPE charType)
    {
        myCharType = charType;

        // The name comes from PlayerInfo for this type; this is skipped when no text component is
        // assigned.
        if (textImage != null)
            textImage.text = PlayerInfo.Instance.GetCharacterTypeText(charType);

        // Uses the same class-to-emblem mapping as the selectable card. For example, DRUID gets
        // druidCard with the magic emblem, and FIGHTER gets fighterCard with the melee emblem.
        // Types not listed leave both images unchanged.
        switch (myCharType)
        {
            case CHARACTERTYPE.MAGE:
                if (myImage && mageCard) myImage.sprite = mageCard;
                if (emblemImg) emblemImg.sprite = magicEmblem;
                break;

            case CHARACTERTYPE.BERSERKER:
                if (myImage && berserkerCard) myImage.sprite = berserkerCard;
                if (emblemImg) emblemImg.sprite = meleeEmblem;
                break;

            case CHARACTERTYPE.WARRIOR:
                if (myImage && warriorCard) myImage.sprite = warriorCard;
                if (emblemImg) emblemImg.sprite = meleeEmblem;
                break;

            case CHARACTERTYPE.ARCHER:
                if (myImage && archerCard) myImage.sprite = archerCard;
                if (emblemImg) emblemImg.sprite = meleeEmblem;
                break;

            case CHARACTERTYPE.HEALER:
                if (myImage && healerCard) myImage.sprite = healerCard;
                if (emblemImg) emblemImg.sprite = magicEmblem;
                break;

            case CHARACTERTYPE.THIEF:
                if (myImage && thiefCard) myImage.sprite = thiefCard;
                if (emblemImg) emblemImg.sprite = meleeEmblem;
                break;

            case CHARACTERTYPE.GRIMREAPER:
                if (myImage && grimreaperCard) myImage.sprite = grimreaperCard;
                if (emblemImg) emblemImg.sprite = magicEmblem;
                break;

            case CHARACTERTYPE.JOKER:
                if (myImage && jokerCard) myImage.sprite = jokerCard;
                if (emblemImg) emblemImg.sprite = allEmblem;
                break;

            case CHARACTERTYPE.NECRO:
                if (myImage && necroCard) myImage.sprite = necroCard;
                if (emblemImg) emblemImg.sprite = magicEmblem;
                break;

            case CHARACTERTYPE.BABARIAN:
                if (myImage && babarianCard) myImage.sprite = babarianCard;
                if (emblemImg) emblemImg.sprite = meleeEmblem;
                break;

            case CHARACTERTYPE.DRUID:
                if (myImage && druidCard) myImage.sprite = druidCard;
                if (emblemImg) emblemImg.sprite = magicEmblem;
                break;

            case CHARACTERTYPE.ELEMENTALMASTER:
                if (myImage && elementalCard) myImage.sprite = elementalCard;
                if (emblemImg) emblemImg.sprite = magicEmblem;
                break;

            case CHARACTERTYPE.MAGEWARRIOR:
                if (myImage && mageWarriorCard) myImage.sprite = mageWarriorCard;
                if (emblemImg) emblemImg.sprite = allEmblem;
                break;

            case CHARACTERTYPE.MUSICIAN:
                if (myImage && musicanCard) myImage.sprite = musicanCard;
                if (emblemImg) emblemImg.sprite = magicEmblem;
                break;

            case CHARACTERTYPE.FIGHTER:
                if (myImage && fighterCard) myImage.sprite = fighterCard;
                if (emblemImg) emblemImg.sprite = meleeEmblem;
                break;

        }
    }
}
