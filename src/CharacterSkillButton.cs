/*
 * A UI button for one character skill. SetCharacter links the button to the character's first or
 * second skill slot, picks the icon from the character type and enables the button only once the
 * skill cooldown ratio reaches 1. Each frame, Update draws the top image as a cooldown overlay and
 * re-enables the button when that overlay empties. OnEnable pops the button in with a DOTween
 * scale and checks the cooldown again. Fire runs the skillFire delegate, which is assigned
 * elsewhere.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CharacterSkillButton : MonoBehaviour
{
    /// <summary>
    /// Hides the inherited Component.transform with a field cached in Awake; OnEnable,
    /// ButtonDisable and ButtonBoing read it, and Unity runs Awake before OnEnable.
    /// </summary>
    [HideInInspector]
    public Transform transform = null;

    [SerializeField]
    private Character myCharacter;

    public Image myBottomImage = null;
    public Image myTopImage = null;

    private Button myButton = null;

    /// <summary>
    /// Called by Fire; while it is null, Fire does nothing and plays no sound.
    /// </summary>
    public System.Action skillFire = null;

    public Sprite adventurerIcon;
    public Sprite archerIcon;
    public Sprite babarianIcon;
    public Sprite berserker_1Icon;
    public Sprite berserker_2Icon;
    public Sprite druidIcon;
    public Sprite fighterIcon;
    public Sprite healerIcon;
    public Sprite jokerIcon;
    public Sprite mageIcon;
    public Sprite museIcon;
    public Sprite necro_1Icon;
    public Sprite necro_2Icon;
    public Sprite reaperIcon;
    public Sprite thiefIcon;
    public Sprite elementalIcon;
    public Sprite mageWarrior_1Icon;
    public Sprite mageWarrior_2Icon;

    private void Awake() 
    {
        myButton = GetComponent<Button>();
        transform = GetComponent<Transform>();
    }

    /// <summary>
    /// amount 1 registers this button as btnCharSkill with the first icon; any other value
    /// registers it as btnCharSkill2 with the second icon.
    /// </summary>
    public void SetCharacter(Character character, int amount = 1)
    {
        myCharacter = character;
        
        // 1 스킬
        if(amount == 1)
        {
            myCharacter.btnCharSkill = this;
            
            if (myCharacter) 
            {
                SetSkillIcon(myCharacter.myType);
            }
        }
        // 2 스킬
        else
        {
            myCharacter.btnCharSkill2 = this;
            
            if (myCharacter) 
            {
                SetSkillIcon(myCharacter.myType, 2);
            }
        }

        // 소환 버튼 활성화 비활성화
        if(myCharacter.SkillCoolRatio() < 1.0f)
        {
            ButtonDisable();
        }
        else
        {
            ButtonEnable();
        }
    }

    private void Update() 
    {
        if(myTopImage && myCharacter != null)
        {
            // The overlay covers the unfinished part: a ratio of 0.25 gives fillAmount 0.75, and a
            // ratio of 1 gives 0. Update only enables the button; disabling is left to
            // SetCharacter, OnEnable and outside callers.
            myTopImage.fillAmount = 1 - myCharacter.SkillCoolRatio();

            // A small threshold rather than an exact zero check, so rounding in the float result
            // still counts as finished.
            if(myTopImage.fillAmount <= 0.00001f)
            {
                ButtonEnable();
            }
        }
    }

    public void ButtonEnable()
    {
        if(myButton) 
        {
            myButton.enabled = true;
        }
    }

    public void ButtonDisable()
    {
        if(myButton) 
        {
            myButton.enabled = false;
        }

        if(transform)
        {
            // DOKill(false) stops this transform's tweens without jumping them to their end
            // values, so the scale is set back to 1 by hand and no pop-in or pulse is left
            // half-scaled.
            transform.DOKill(false);
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Pulses without end: it grows to 1.2 over 0.6 s, shrinks back to 1.0 over 0.6 s, then calls
    /// itself again. SetUpdate(true) uses unscaled time, so the pulse keeps going while the game's
    /// timeScale is 0.
    /// </summary>
    private void ButtonBoing()
    {
        transform.DOScale(1.2f, 0.6f)
        .SetEase(Ease.Linear)
        .SetUpdate(true)
        .OnComplete(() => 
                    {
                        transform.DOScale(1.0f, 0.6f)
                        .SetEase(Ease.Linear)
                        .SetUpdate(true)
                        .OnComplete(() => 
                                    {
                                        ButtonBoing();
                                    });
                    });
    }

    private void OnEnable() 
    {
        // Starts from scale zero and grows to 1 over 0.4 s on unscaled time, so the pop-in plays
        // even while the game is paused.
        transform.localScale = Vector3.zero;
        transform.DOScale(1.0f, 0.4f)
        .SetEase(Ease.OutCirc)
        .SetUpdate(true);

        // myCharacter stays null until SetCharacter runs, so an enable before that leaves the
        // button's enabled state as it was.
        if(myCharacter)
        {
            // 소환 버튼 활성화 비활성화
            if(myCharacter.SkillCoolRatio() < 1.0f)
            {
                ButtonDisable();
            }
            else
            {
                ButtonEnable();
            }
        }
    }

    public void Fire()
    {
        if(skillFire != null)
        {
            skillFire();
            
            AudioManager.Instance.PlaySFX("ui_skill_use");
        }
    }

    // 스킬 아이콘 보이게
    private void SetSkillIcon(CHARACTERTYPE charType, int skillNum = 1)
    {
        Sprite newSprite = null;

        // Types without a case leave the sprite null. Necro is mapped the other way round from its
        // field names: skill 1 shows necro_2Icon. Both images get the same sprite, and the top one
        // serves as the fill overlay.
        switch(charType)
        {
            case CHARACTERTYPE.WARRIOR:
                newSprite = adventurerIcon;
                break;
            case CHARACTERTYPE.ARCHER:
                newSprite = archerIcon;
                break;
            case CHARACTERTYPE.BERSERKER:
                if(skillNum == 1) newSprite = berserker_1Icon;
                else newSprite = berserker_2Icon;
                break;
            case CHARACTERTYPE.DRUID:
                newSprite = druidIcon;
                break;
            case CHARACTERTYPE.ELEMENTALMASTER:
                newSprite = elementalIcon;
                break;
            case CHARACTERTYPE.FIGHTER:
                newSprite = fighterIcon;
                break;
            case CHARACTERTYPE.GRIMREAPER:
                newSprite = reaperIcon;
                break;
            case CHARACTERTYPE.HEALER:
                newSprite = healerIcon;
                break;
            case CHARACTERTYPE.JOKER:
                newSprite = jokerIcon;
                break;
            case CHARACTERTYPE.MAGE:
                newSprite = mageIcon;
                break;
            case CHARACTERTYPE.MAGEWARRIOR:
                if(skillNum == 1) newSprite = mageWarrior_1Icon;
                else newSprite = mageWarrior_2Icon;
                break;
            case CHARACTERTYPE.MUSICIAN:
                newSprite = museIcon;
                break;
            case CHARACTERTYPE.NECRO:
                if(skillNum == 1) newSprite = necro_2Icon;
                else newSprite = necro_1Icon;
                break;
            case CHARACTERTYPE.THIEF:
                newSprite = thiefIcon;
                break;
            case CHARACTERTYPE.BABARIAN:
                newSprite = babarianIcon;
                break;
        }
        myTopImage.sprite = newSprite;
        myBottomImage.sprite = newSprite;
    }
}
