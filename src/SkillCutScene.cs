/*
 * Plays a character's skill cut-in once. SetCharacterType sets the portrait and background for the
 * character. When the object is enabled, a coroutine blocks touch input and waits until the
 * animator's base layer finishes its current state. It then unblocks input, moves the object under
 * the pooled "SkillCutScene" container if that entry exists, and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillCutScene : MonoBehaviour {
    public Image bgImage;
    public Image charImgae;
    public Animator anim;

    /// <summary>
    /// Three backgrounds are shared across character types: meleeBG for physical classes, magicBG
    /// for spellcasters, and randomBG for JOKER only.
    /// </summary>
    [SerializeField]
    Sprite meleeBG;
    [SerializeField]
    Sprite magicBG;
    [SerializeField]
    Sprite randomBG;

    /// <summary>
    /// Portrait sprites, each read only by its matching case in SetCharacterType.
    /// </summary>
    [Header("CharacterType")]
    [SerializeField]
    Sprite archerSprite;
    [SerializeField]
    Sprite babarianSprite;
    [SerializeField]
    Sprite berserkerSprite;
    [SerializeField]
    Sprite druidSprite;
    [SerializeField]
    Sprite elementalSprite;
    [SerializeField]
    Sprite fighterSprite;
    [SerializeField]
    Sprite grimreaperSprite;
    [SerializeField]
    Sprite healerSprite;
    [SerializeField]
    Sprite jokerSprite;
    [SerializeField]
    Sprite mageSprite;
    [SerializeField]
    Sprite mageWarriorSprite;
    [SerializeField]
    Sprite musicanSprite;
    [SerializeField]
    Sprite necroSprite;
    [SerializeField]
    Sprite thiefSprite;
    [SerializeField]
    Sprite warriorSprite;

    /// <summary>
    /// Each enable starts a new check. The coroutine ends by destroying this object, so it runs
    /// once per instance.
    /// </summary>
    private void OnEnable() {
        StartCoroutine(CheckOverAnimation());
    }

    IEnumerator CheckOverAnimation() {
        // Waits one frame, so blocking and polling begin on the frame after enabling.
        yield return null;
        UIManager.Instance.TouchBlockOn();
        while(true) {
            if (anim) {
                // Layer 0's normalizedTime counts completed passes through the current state. For
                // example, 0.5 on a 2-second clip means 1 second has played, and 1 means the first
                // pass has finished.
                if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f) {
                    break;
                }
            }
            yield return null;
        }
        // Runs only after the loop breaks, so touch stays blocked for the whole animation.
        UIManager.Instance.TouchBlockOff();
        
        // Reparents only when the pool table holds this key; Destroy below runs in either case.
        if (ObjectPoolManager.ContainsKeyTable("SkillCutScene")) {
            transform.SetParent(ObjectPoolManager.Instance.objectPoolTable["SkillCutScene"].transform);
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Sets the portrait only when both the Image and the sprite are assigned, so a missing sprite
    /// keeps the prefab's current one. The background is assigned whenever bgImage exists. skillNum
    /// affects only MAGEWARRIOR. Types without a case leave both images unchanged.
    /// </summary>
    public void SetCharacterType(CHARACTERTYPE charType, int skillNum = 1) {
        switch(charType) {
            case CHARACTERTYPE.MAGE:
                if (charImgae && mageSprite) charImgae.sprite = mageSprite;
                if (bgImage) bgImage.sprite = magicBG;
                break;
            case CHARACTERTYPE.BERSERKER:
                if (charImgae && berserkerSprite) charImgae.sprite = berserkerSprite;
                if (bgImage) bgImage.sprite = meleeBG;
                break;
            case CHARACTERTYPE.WARRIOR:
                if (charImgae && warriorSprite) charImgae.sprite = warriorSprite;
                if (bgImage) bgImage.sprite = meleeBG;
                break;
            case CHARACTERTYPE.ARCHER:
                if (charImgae && archerSprite) charImgae.sprite = archerSprite;
                if (bgImage) bgImage.sprite = meleeBG;
                break;
            case CHARACTERTYPE.HEALER:
                if (charImgae && healerSprite) charImgae.sprite = healerSprite;
                if (bgImage) bgImage.sprite = magicBG;
                break;
            case CHARACTERTYPE.THIEF:
                if (charImgae && thiefSprite) charImgae.sprite = thiefSprite;
                if (bgImage) bgImage.sprite = meleeBG;
                break;
            case CHARACTERTYPE.GRIMREAPER:
                if (charImgae && grimreaperSprite) charImgae.sprite = grimreaperSprite;
                if (bgImage) bgImage.sprite = magicBG;
                break;
            case CHARACTERTYPE.JOKER:
                if (charImgae && jokerSprite) charImgae.sprite = jokerSprite;
                if (bgImage) bgImage.sprite = randomBG;
                break;
            case CHARACTERTYPE.NECRO:
                if (charImgae && necroSprite) charImgae.sprite = necroSprite;
                if (bgImage) bgImage.sprite = magicBG;
                break;
            case CHARACTERTYPE.BABARIAN:
                if (charImgae && babarianSprite) charImgae.sprite = babarianSprite;
                if (bgImage) bgImage.sprite = meleeBG;
                break;
            case CHARACTERTYPE.DRUID:
                if (charImgae && druidSprite) charImgae.sprite = druidSprite;
                if (bgImage) bgImage.sprite = magicBG;
                break;
            case CHARACTERTYPE.ELEMENTALMASTER:
                if (charImgae && elementalSprite) charImgae.sprite = elementalSprite;
                if (bgImage) bgImage.sprite = magicBG;
                break;
            case CHARACTERTYPE.MAGEWARRIOR:
                if (charImgae && mageWarriorSprite) charImgae.sprite = mageWarriorSprite;
                // With skillNum 1 (the default), MAGEWARRIOR gets meleeBG; with 2 or any other
                // value, it gets magicBG.
                if (skillNum == 1) {
                    if (bgImage) bgImage.sprite = meleeBG;
                } else {
                    if (bgImage) bgImage.sprite = magicBG;
                }
                break;
            case CHARACTERTYPE.MUSICIAN:
                if (charImgae && musicanSprite) charImgae.sprite = musicanSprite;
                if (bgImage) bgImage.sprite = magicBG;
                break;
            case CHARACTERTYPE.FIGHTER:
                if (charImgae && fighterSprite) charImgae.sprite = fighterSprite;
                if (bgImage) bgImage.sprite = meleeBG;
                break;
        }
    }
}
