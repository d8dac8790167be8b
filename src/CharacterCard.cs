/*
 * Drives one selectable hero card. SetCharacter fills in the picture, emblem and name from a
 * Character. Clicks go through SelectChangeCharacter to UIManager's changeCharacter object.
 * Selected and UnSelected run the pulse or settle animation with its sound and keep isSelected in
 * step. OnEnable returns the card to full size, untinted and unselected, so a card that is shown
 * again carries nothing over from an earlier selection.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CharacterCard : MonoBehaviour
{
    /// <summary>
    /// Set in Awake from this object's transform; it is null if the object has no RectTransform,
    /// because the as cast yields null instead of throwing.
    /// </summary>
    [HideInInspector] public RectTransform rectTransform;
    public Image myImage;
    public Image bgImage;
    public Image maskImage;
    public Text textImage;
    public Button myButton;
    public Image emblemImg;
    public Sprite meleeEmblem;
    public Sprite magicEmblem;
    public Sprite allEmblem;
    /// <summary>
    /// The Character last passed to SetCharacter; its myType picks the card art, emblem and name.
    /// </summary>
    public Character myCharacter;
    /// <summary>
    /// One portrait per hero class, picked by SetCharacter; if a sprite is left unassigned, the
    /// card keeps its current picture instead of blanking it.
    /// </summary>
    [Header("CharacterType")]
    [SerializeField] private Sprite archerCard;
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
    /// True between Selected and UnSelected, and cleared again by OnEnable; SelectChangeCharacter
    /// reads it to decide whether a click deselects or selects.
    /// </summary>
    bool isSelected = false;

    private void Awake()
    {
        rectTransform = transform as RectTransform;

        // Falls back to components on the same object when the Inspector fields are empty.
        // bgImage, maskImage, emblemImg and textImage have no such fallback and must be assigned,
        // since OnEnable writes to them without checks.
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }

        if (myButton == null)
        {
            myButton = GetComponent<Button>();
        }
    }

    private void OnEnable()
    {
        // Stops and undoes any scale left by the selection pulse so a re-enabled card starts at
        // normal size, then sets every graphic to white, which shows the sprites untinted.
        transform.DOKill();
        transform.localScale = Vector3.one;
        myImage.color = Color.white;
        bgImage.color = Color.white;
        maskImage.color = Color.white;
        emblemImg.color = Color.white;
        // The name text gets a fixed RGBA color (205, 168, 88, 255) from myColor instead of white.
        textImage.color = myColor.GetColor(205, 168, 88, 255);
        isSelected = false;
    }

    public void SetCharacter(Character character)
    {
        myCharacter = character;

        // The displayed name is looked up by type through PlayerInfo; this is skipped when no text
        // component is assigned or no character is given.
        if (textImage != null && character != null)
            textImage.text = PlayerInfo.Instance.GetCharacterTypeText(character.myType);

        if (myCharacter != null)
        {
            // Each class sets its portrait and one of three emblems. Berserker, Warrior, Archer,
            // Thief, Babarian and Fighter get the melee emblem. Mage, Healer, Grimreaper, Necro,
            // Druid, Elementalmaster and Musician get the magic emblem. Joker and Magewarrior get
            // the all emblem. A type not listed here changes neither image.
            switch (myCharacter.myType)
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


    /// <summary>
    /// Click handler. A selected card asks changeCharacter to unselect. An unselected card asks it
    /// to select this card, but only while UIManager.Instance.scp is set; otherwise the click does
    /// nothing. isSelected itself changes only when Selected, UnSelected or OnEnable runs.
    /// </summary>
    public void SelectChangeCharacter()
    {
        if (isSelected)
        {
            UIManager.Instance.changeCharacter.UnSelectedCharacterCard();
        }
        else
        {
            if (UIManager.Instance.scp != null)
            {
                UIManager.Instance.changeCharacter.SelectedCharacterCard(this);
            }
        }
    }

    public void Selected()
    {
        // Kills any running scale tween first, so the new tween does not fight an old one.
        transform.DOKill();
        // SetUpdate(true) runs the tween independently of Time.timeScale, so it still animates
        // while game time is stopped. The endless Yoyo loop pulses between the current scale and
        // 1.1, taking 0.3 s each way, until another tween kills it.
        transform.DOScale(1.1f, 0.3f).SetUpdate(true).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
        isSelected = true;

        AudioManager.Instance.CardSelectSound();
    }

    public void UnSelected()
    {
        // Stops the endless pulse started by Selected; without this, the loop would keep
        // overriding the scale.
        transform.DOKill();
        // Eases back to normal size in 0.2 s, also on unscaled time.
        transform.DOScale(1f, 0.2f).SetUpdate(true).SetEase(Ease.OutQuad);
        isSelected = false;

        AudioManager.Instance.CardUnSelectSound();
    }
}
