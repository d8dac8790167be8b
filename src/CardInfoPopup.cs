/*
 * Fills the hero info popup for one CHARACTERTYPE with the name from PlayerInfo, a large
 * illustration, a class emblem, and a row of entries. Each entry is an InfoObject given a sprite,
 * a title and a description. Heroes with one skill use the two-slot layout (ball, skill); heroes
 * with two skills use the three-slot layout. OnDouble and OnTriple make exactly one layout visible
 * before its slots are filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardInfoPopup : MonoBehaviour
{

    [SerializeField]
    private Image bg;
    /// <summary>
    /// The illustration changes only when both this image and the hero's sprite are assigned;
    /// otherwise the previous hero's picture stays.
    /// </summary>
    [SerializeField]
    private Image charManjuImage;
    [SerializeField]
    private Image emblemImage;
    [SerializeField]
    private Text charName;
    /// <summary>
    /// Illustration per hero, chosen in SetCharacter.
    /// </summary>
    [Header("CharacterType")]
    [SerializeField]
    private Sprite archerIllust;
    [SerializeField]
    private Sprite babarianIllust;
    [SerializeField]
    private Sprite berserkerIllust;
    [SerializeField]
    private Sprite druidIllust;
    [SerializeField]
    private Sprite elementalIllust;
    [SerializeField]
    private Sprite fighterIllust;
    [SerializeField]
    private Sprite grimreaperIllust;
    [SerializeField]
    private Sprite healerIllust;
    [SerializeField]
    private Sprite jokerIllust;
    [SerializeField]
    private Sprite mageIllust;
    [SerializeField]
    private Sprite mageWarriorIllust;
    [SerializeField]
    private Sprite musicanIllust;
    [SerializeField]
    private Sprite necroIllust;
    [SerializeField]
    private Sprite thiefIllust;
    [SerializeField]
    private Sprite warriorIllust;
    /// <summary>
    /// Two-slot layout: the ball entry sits in slot 0 and the skill in slot 1, so doubleInfos needs
    /// at least two entries.
    /// </summary>
    [SerializeField]
    [Header("Objects")]
    private GameObject doubleInfoObj;
    [SerializeField]
    private InfoObject[] doubleInfos;
    /// <summary>
    /// Three-slot layout; triplenfos is indexed 0 to 2, so it needs at least three entries.
    /// </summary>
    [SerializeField]
    private GameObject tripleInfoObj;
    [SerializeField]
    private InfoObject[] triplenfos;
    /// <summary>
    /// Class emblems, assigned per hero with the same mapping as CustomizeCard.
    /// </summary>
    [SerializeField]
    [Header("Sprites")]
    private Sprite magicIcon;
    [SerializeField]
    private Sprite meleeIcon;
    [SerializeField]
    private Sprite allIcon;
    /// <summary>
    /// Ball sprites, always passed to slot 0 of whichever layout is shown.
    /// </summary>
    [Header("Sprites/Ball")]
    [SerializeField]
    private Sprite advenBall;
    [SerializeField]
    private Sprite archerBall;
    [SerializeField]
    private Sprite babaBall;
    [SerializeField]
    private Sprite berserkerBall;
    [SerializeField]
    private Sprite druidBall;
    [SerializeField]
    private Sprite elementalBall;
    [SerializeField]
    private Sprite fighterBall;
    [SerializeField]
    private Sprite healerBall;
    [SerializeField]
    private Sprite jokerBall;
    [SerializeField]
    private Sprite magicianBall;
    [SerializeField]
    private Sprite museBall;
    [SerializeField]
    private Sprite necroBall;
    [SerializeField]
    private Sprite thiefBall;
    [SerializeField]
    private Sprite reaperBall;
    [SerializeField]
    private Sprite mageSwordBall;
    /// <summary>
    /// Skill icons go to slot 1. For three-slot heroes the _1 icon goes to slot 1 and the _2 icon
    /// to slot 2.
    /// </summary>
    [Header("Sprites/Skill")]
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

    /// <summary>
    /// Each layout object is skipped if unassigned, but the Setting calls that follow still index
    /// the arrays.
    /// </summary>
    private void OnDouble()
    {
        if(tripleInfoObj)
        {
            tripleInfoObj.SetActive(false);
        }
        if(doubleInfoObj)
        {
            doubleInfoObj.SetActive(true);
        }
    }
    private void OnTriple()
    {
        if (tripleInfoObj)
        {
            tripleInfoObj.SetActive(true);
        }
        if (doubleInfoObj)
        {
            doubleInfoObj.SetActive(false);
        }
    }

    /// <summary>
    /// Refills the popup for one hero, so a single popup can be reused across all cards.
    /// </summary>
    public void SetCharacter(CHARACTERTYPE charType )
    {
        if(charName)
        {
            charName.text = PlayerInfo.Instance.GetCharacterTypeText(charType);
        }
        // BERSERKER, NECRO and MAGEWARRIOR use the three-slot layout; every other hero uses two
        // slots. Each case switches layouts before filling, so the hidden layout keeps stale
        // content. A type with no case changes only the name, and everything else keeps the
        // previous hero's values.
        switch (charType)
        {
            case CHARACTERTYPE.MAGE:
                if (charManjuImage && mageIllust)
                {
                    charManjuImage.sprite = mageIllust;
                }
                OnDouble();
                // Descriptions embed \n newlines, so text breaks where the literal says; line
                // length inside a slot is set by these strings.
                doubleInfos[0].Setting(magicianBall, "火球", "溅射伤害");
                doubleInfos[1].Setting(mageIcon,"火箭","射出5支火箭");
                // Keep this emblem mapping in step with CustomizeCard.SetCharacter when adding or
                // changing a hero.
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                break;
            case CHARACTERTYPE.BERSERKER:
                if (charManjuImage && berserkerIllust)
                {
                    charManjuImage.sprite = berserkerIllust;
                }
                OnTriple();
                // Ball entry first, then the two skills in slot order, matching the triple
                // layout's three slots.
                triplenfos[0].Setting(berserkerBall,"暴击球","有几率造成\n暴击伤害");
                triplenfos[1].Setting(berserker_1Icon, "鲜血突击", "突击敌人\n损失部分生命");
                triplenfos[2].Setting(berserker_2Icon, "回血", "恢复部分生命值");
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                break;
            case CHARACTERTYPE.WARRIOR:
                if (charManjuImage && warriorIllust)
                {
                    charManjuImage.sprite = warriorIllust;
                }
                OnDouble();
                // WARRIOR takes its sprites from advenBall and adventurerIcon.
                doubleInfos[0].Setting(advenBall, "生长球", "勇士接到后\n增加球的\n体积和伤害");
                doubleInfos[1].Setting(adventurerIcon, "巨剑", "单次巨剑攻击");
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                break;
            case CHARACTERTYPE.ARCHER:
                if (charManjuImage && archerIllust)
                {
                    charManjuImage.sprite = archerIllust;
                }
                // ARCHER follows the two-slot pattern: switch layout, then fill slots 0 and 1.
                OnDouble();
                doubleInfos[0].Setting(archerBall,"多重球","弓箭手接到后\n增加球的数量\n低伤害");
                doubleInfos[1].Setting(archerIcon, "多重箭", "立即射出\n多支箭矢");
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                break;
            case CHARACTERTYPE.HEALER:
                if (charManjuImage && healerIllust)
                {
                    charManjuImage.sprite = healerIllust;
                }
                OnDouble();
                doubleInfos[0].Setting(healerBall,"治疗球","治疗接到的英雄\n需要攻击敌人\n进行充能");
                doubleInfos[1].Setting(healerIcon, "全体治疗", "治疗全部英雄");
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                break;
            case CHARACTERTYPE.THIEF:
                if (charManjuImage && thiefIllust)
                {
                    charManjuImage.sprite = thiefIllust;
                }
                OnDouble();
                doubleInfos[0].Setting(thiefBall,"金币球", "从敌人身上窃取金币");
                doubleInfos[1].Setting(thiefIcon, "毒刃", "投掷一枚毒刃\n造成持续的毒伤害");
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                break;
            case CHARACTERTYPE.GRIMREAPER:
                if (charManjuImage && grimreaperIllust)
                {
                    charManjuImage.sprite = grimreaperIllust;
                }
                OnDouble();
                // The ball entry text carries its own figure in the description literal; edit the
                // literal if the value it shows changes.
                doubleInfos[0].Setting(reaperBall,"死亡球","有几率猝死\n(2%)");
                doubleInfos[1].Setting(reaperIcon, "Die…", "以镰刀攻击\n全地图");
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                break;
            case CHARACTERTYPE.JOKER:
                if (charManjuImage && jokerIllust)
                {
                    charManjuImage.sprite = jokerIllust;
                }
                // JOKER is one of the two heroes that use allIcon as emblem.
                OnDouble();
                doubleInfos[0].Setting(jokerBall,"随机球","随机球！");
                doubleInfos[1].Setting(jokerIcon, "意外！", "随机技能");
                if (emblemImage)
                {
                    emblemImage.sprite = allIcon;
                }
                break;
            case CHARACTERTYPE.NECRO:
                if (charManjuImage && necroIllust)
                {
                    charManjuImage.sprite = necroIllust;
                }
                // NECRO uses the three-slot layout, with necro_1Icon and necro_2Icon in slots 1
                // and 2.
                OnTriple();
                triplenfos[0].Setting(necroBall,"毁灭球","摧毁所有砖块");
                triplenfos[1].Setting(necro_1Icon, "召唤", "召唤巨型亡灵");
                triplenfos[2].Setting(necro_2Icon, "骨头壁障", "召唤骨头\n阻挡后方");
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                break;
            case CHARACTERTYPE.BABARIAN:
                if (charManjuImage && babarianIllust)
                {
                    charManjuImage.sprite = babarianIllust;
                }
                // The BABARIAN description is split over four lines by its embedded newlines, the
                // longest of any slot, which the slot layout must fit.
                OnDouble();
                doubleInfos[0].Setting(babaBall,"重型球","速度慢，伤害高\n野蛮人接住后\n增加速度和\n伤害");
                doubleInfos[1].Setting(babarianIcon, "龙卷风", "以斧头向前旋转突进");
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                break;
            case CHARACTERTYPE.DRUID:
                if (charManjuImage && druidIllust)
                {
                    charManjuImage.sprite = druidIllust;
                }
                // DRUID uses two slots: druidBall in slot 0 and druidIcon in slot 1.
                OnDouble(); 
                doubleInfos[0].Setting(druidBall,"藤球","击中后藤蔓会减速敌人");
                doubleInfos[1].Setting(druidIcon, "野兽", "野熊暴走！");
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                break;
            case CHARACTERTYPE.ELEMENTALMASTER:
                if (charManjuImage && elementalIllust)
                {
                    charManjuImage.sprite = elementalIllust;
                }
                // ELEMENTALMASTER uses two slots with the magic emblem.
                OnDouble();
                doubleInfos[0].Setting(elementalBall,"时间球","冰冻敌人"); 
                doubleInfos[1].Setting(elementalIcon, "高级魔法", "触发\n陨星或暴风雪");
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                break;
            case CHARACTERTYPE.MAGEWARRIOR:
                if (charManjuImage && mageWarriorIllust)
                {
                    charManjuImage.sprite = mageWarriorIllust;
                }
                // MAGEWARRIOR is the other allIcon hero and the third that needs the triple
                // layout.
                OnTriple();
                triplenfos[0].Setting(mageSwordBall,"瞄准球","瞄准敌人\n魔法骑士接住后\n提升伤害");
                triplenfos[1].Setting(mageWarrior_1Icon, "突刺斩杀", "向前突刺并斩杀");
                triplenfos[2].Setting(mageWarrior_2Icon, "魔法爆炸", "魔法爆炸\n恒定伤害");
                if (emblemImage)
                {
                    emblemImage.sprite = allIcon;
                }
                break;
            case CHARACTERTYPE.MUSICIAN:
                if (charManjuImage && musicanIllust)
                {
                    charManjuImage.sprite = musicanIllust;
                }
                // MUSICIAN uses museBall and museIcon in the two-slot layout.
                OnDouble();
                doubleInfos[0].Setting(museBall,"蓄力球", "接到的英雄\n蓄力技能"); 
                doubleInfos[1].Setting(museIcon, "球增益", "所有球伤害提升");
                if (emblemImage)
                {
                    emblemImage.sprite = magicIcon;
                }
                break;
            case CHARACTERTYPE.FIGHTER:
                if (charManjuImage && fighterIllust)
                {
                    charManjuImage.sprite = fighterIllust;
                }
                // FIGHTER is the last case; any hero added to CHARACTERTYPE needs its own case
                // here, or its popup will show the previous hero.
                OnDouble();
                doubleInfos[0].Setting(fighterBall,"闪电球","高速度，高伤害"); 
                doubleInfos[1].Setting(fighterIcon, "拳击", "拳击敌人\n1~5次");
                if (emblemImage)
                {
                    emblemImage.sprite = meleeIcon;
                }
                break;
        }
    }

}
