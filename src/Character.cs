/*
 * Holds a player character's skill gauge and its two skill buttons, and passes damage and healing
 * on to a CharacterHealth component. Awake finds any components not set in the inspector, then
 * creates the info canvas. The gauge skillCoolTotalTime fills toward skillCoolTime, either through
 * AddSkillCoolTime or through the per-frame coroutine. When it is full, the buttons are shown.
 * Skill or Skill2 fires a skill, empties the gauge and hides both buttons. Die marks the character
 * dead. Disappear plays a tumbling fade-out and then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


[System.Serializable]
public class Character : MonoBehaviour {
              /// <summary>
              /// Gauge capacity in seconds: the value skillCoolTotalTime must reach before the
              /// buttons are shown.
              /// </summary>
              public float skillCoolTime = 10f; //스킬 쿨타임
    /// <summary>
    /// Charge gathered so far, kept between 0 and skillCoolTime by every writer in this class.
    /// </summary>
    public float skillCoolTotalTime;    //스킬 쿨타임 총합

    [SerializeField] protected Skill mySkill;
    [SerializeField] protected Skill mySkill2;

    [HideInInspector]
    public CharacterHealth health;
    public bool isDie { get; private set; }

    public CharacterSkillButton btnCharSkill;
    public CharacterSkillButton btnCharSkill2;
    public CHARACTERTYPE myType;
    public SpriteRenderer spriteRenderer;
    public SKILLAMOUNT skillAmount;

    protected virtual void Awake() {
        // Any reference left empty in the inspector is looked up here, on this object or its
        // children.
        if (mySkill == null) {
            mySkill = GetComponent<Skill>();
        }
        if (mySkill2 == null) {
            mySkill2 = GetComponent<Skill>();
        }
        if (spriteRenderer == null) {
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }

        if (health == null) {
            health = GetComponent<CharacterHealth>();
        }

        if (characterInfoCanvasSrc != null) {
            myHpCanvas = Instantiate(characterInfoCanvasSrc, this.transform);
        }

        if (charInfo == null) {
            charInfo = GetComponentInChildren<CharacterInfo>();
        }
        if (charInfo != null) {
            charInfo.SetCharacter(this);
        }

        if (skillPS == null) {
            skillPS = GetComponentInChildren<ParticleSystem>();
        }

        if (rlz == null) {
            // The rotator stays off until Disappear turns it on, so a live character's sprite does
            // not spin.
            rlz = spriteRenderer.transform.GetComponent<RotateLocalZ>();
            rlz.enabled = false;
        }
        // Makes sure the stun marker starts hidden.
        StunOff();
    }

    protected virtual void OnEnable() {
        // Clears the dead flag each time the object is enabled again.
        isDie = false;
    }

    protected virtual void OnDisable() {

    }

    /// <summary>
    /// 스킬쿨타임 max
    /// </summary>
    public virtual void AddSkillCoolTime(float time) {
        // Returning when the gauge is already full means the charge effect and sound play only
        // once, on the call that fills it.
        if (skillCoolTotalTime >= skillCoolTime)
            return;

        // For example, with a capacity of 10, a charge of 8 and time 5, min(13, 10) gives 10, so
        // the block below runs.
        skillCoolTotalTime = Mathf.Min(skillCoolTotalTime+time, skillCoolTime);

        if (skillCoolTotalTime >= skillCoolTime) {
            ParticleManager.Instance.RealSkillCharge(transform.position, Quaternion.identity, 1f);
            AudioManager.Instance.PlaySFX("chargeskill");

            if (btnCharSkill != null) {
                btnCharSkill.gameObject.SetActive(true);
            }
            // The second button appears only for characters set to two skills.
            if (skillAmount == SKILLAMOUNT.TWO && btnCharSkill2 != null) {
                btnCharSkill2.gameObject.SetActive(true);
            }
        }
    }

    public virtual void Hurt(int damage) {
        health.HurtDamage(damage);
    }
    public virtual void Hurt(float ratio){
        health.HurtDamage(ratio);
    }

    public virtual void Hurt2(float ratio) {
        health.HurtDamage2(ratio);
    }

    public virtual void Heal(int hp) {
        health.Heal(hp);
    }
    public virtual void Heal(float ratio) {
        health.Heal(ratio);
    }

    public virtual void Die() {
        // Sets the flag before removing the character from the bar group, so code that checks
        // isDie sees it as dead.
        isDie = true;
        GameManager.Instance.characterBarGroup.RemoveCharacter(this);
        AudioManager.Instance.PlaySFX("character_die");
    }

    public GameObject characterInfoCanvasSrc;
    private GameObject myHpCanvas;

    public GameObject stunBingBingObj;
    public void Disappear() {
        if (spriteRenderer != null) {
            // Kills running tweens on the sprite and its parent so they do not fight the exit
            // tweens below.
            spriteRenderer.gameObject.transform.DOKill();
            spriteRenderer.gameObject.transform.parent.DOKill();
            if (rlz != null) {
                rlz.enabled = true;
            }

            // Picks a random side to drift toward, and sets the spin direction so it rolls toward
            // that side.
            if (Random.Range(0, 2) == 0) {
                transform.DOMoveX(-1f, 1.5f).SetRelative();
                if (rlz != null) rlz.rotatePerSecAngle = Mathf.Abs(rlz.rotatePerSecAngle);
            } else {
                transform.DOMoveX(1f, 1.5f).SetRelative();
                if (rlz != null) rlz.rotatePerSecAngle = -Mathf.Abs(rlz.rotatePerSecAngle);
            }

            // Rises 0.5 in 0.75 s and yoyos back, taking 1.5 s in total, the same time as the
            // fade. Destruction waits for the fade to finish.
            spriteRenderer.transform.parent.DOMoveY(.5f, .75f).SetRelative().SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
            spriteRenderer.DOColor(new Color(1, 1, 1, 0), 1.5f).OnComplete(() => {
                Destroy(gameObject);
            });
        }
        if (myHpCanvas) {
            Destroy(myHpCanvas);
        }
        // Detaching from the parent lets the exit animation move in world space, away from the old
        // hierarchy.
        transform.SetParent(null);
    }

    public bool isSetLocalPosIgnore;

    public void Skill() {
        if (mySkill) {
            mySkill.Fire();
        }
        // Both skills share one gauge, so firing either one empties it and hides both buttons.
        skillCoolTotalTime = 0f;

        if (btnCharSkill != null) {
            btnCharSkill.gameObject.SetActive(false);
        }
        if (btnCharSkill2 != null) {
            btnCharSkill2.gameObject.SetActive(false);
        }
    }

    public void Skill2() {
        if (mySkill2) {
            mySkill2.Fire();
        }
        skillCoolTotalTime = 0f;

        if (btnCharSkill != null) {
            btnCharSkill.gameObject.SetActive(false);
        }
        if (btnCharSkill2 != null) {
            btnCharSkill2.gameObject.SetActive(false);
        }
    }

    public void StopSkill() {
        if (mySkill) {
            mySkill.StopSkill();
        }
    }
    public void StopSkill2() {
        if (mySkill2) {
            mySkill2.StopSkill();
        }
    }

    public ParticleSystem skillPS;
    CharacterInfo charInfo;
    public bool isCantPush;

    public SKILLTYPE statusType;


    public float SkillCoolRatio() {
        // For example, 2.5 of 10 gives 0.25. Clamping keeps the value within 0 to 1 for UI fill
        // amounts.
        return Mathf.Clamp01(skillCoolTotalTime / skillCoolTime);
    }

    public float HealthRatio() {
        if (health != null) {
            return health.GetMyHealthRatio();
        }
        // With no health component the character counts as full health.
        return 1f;
    }

    IEnumerator SkillCoolTimeCoroutine() {
        while (true) {
            // The gauge freezes while the game is not in play.
            if (!GameManager.Instance.isNowPlaying) {
                yield return null;
                continue;
            }
            if (skillCoolTotalTime < skillCoolTime) {
                skillCoolTotalTime += Time.deltaTime;
                // The buttons and effects are triggered only by the frame that pushes the charge
                // past capacity. The charge is then clamped to exactly skillCoolTime.
                if (skillCoolTotalTime > skillCoolTime) {
                    skillCoolTotalTime = skillCoolTime;
                    if (btnCharSkill != null) {
                        btnCharSkill.gameObject.SetActive(true);
                    }
                    if (skillAmount == SKILLAMOUNT.TWO && btnCharSkill2 != null) {
                        btnCharSkill2.gameObject.SetActive(true);
                    }
                    ParticleManager.Instance.RealSkillCharge(transform.position, Quaternion.identity, 1f);
                    if (skillPS) {
                        skillPS.Play();
                        Debug.Log("skill on");
                    }
                }
            } else {
                // Once the gauge sits at capacity, every frame takes this branch and stops skillPS
                // if it is playing.
                if (skillPS && skillPS.isPlaying) {
                    skillPS.Stop();
                }
            }
            yield return null;
        }
    }

    public RotateLocalZ rlz;
            
    public void StunOn() {
        if (stunBingBingObj) {
            stunBingBingObj.SetActive(true);
            // Places the stun marker 0.6 units above the character's origin.
            stunBingBingObj.transform.localPosition = new Vector3(0f, 0.6f, 0f);
        }
    }

    public void StunOff() {
        if (stunBingBingObj) {
            stunBingBingObj.SetActive(false);
        }
    }
}
