/*
 * Runs a delayed area attack centered on the boss. Fire shows the cut-in, hides the skill UI and
 * starts SkillFire, which spawns the effect after 1.41 real seconds with its child collider off.
 * AnimSyncCoroutine then polls the effect's animator each frame: at 34% of the clip it enables and
 * grows the collider, at 38% it hurts all enemies once, and at the clip's end it destroys the
 * effect.
 */
using System.Collections;
using UnityEngine;

public class SkillNecroFoot : Skill
{
    public GameObject skillEffectSrc;
    Animator effectAnim;
    GameObject effectObj;

    [SerializeField]
    private CircleCollider2D circleCollider2D;

    public AudioSource audioSource;
    public AudioClip explo;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }
    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.NECRO, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay holds even while game time
        // is slowed or paused.
        yield return new WaitForSecondsRealtime(1.41f);

        if (skillEffectSrc)
        {
            effectObj = Instantiate(skillEffectSrc, EnemyManager.Instance.bossEnemy.transform.position, Quaternion.identity);
            if (effectObj)
            {
                effectAnim = effectObj.GetComponent<Animator>();
                // Replaces the serialized collider reference with the spawned effect's child
                // collider, kept off until the animation reaches the hit point.
                circleCollider2D = effectObj.GetComponentInChildren<CircleCollider2D>();

                if (circleCollider2D)
                {
                    circleCollider2D.enabled = false;
                }
            }
        }

        StartCoroutine(AnimSyncCoroutine());

    }

    public override void StopSkill()
    {
        
    }

    IEnumerator AnimSyncCoroutine()
    {
        // Skips one frame before the animator state of the newly spawned effect is read.
        yield return null;
        bool isHurt = false;
        bool isOnCollider = false;

        while (true)
        {
            if (effectAnim != null)
            {
                var info = effectAnim.GetCurrentAnimatorStateInfo(0);

                if (!isOnCollider && info.normalizedTime >= 0.34f)
                {
                    isOnCollider = true;

                    StartCoroutine(CircleColliderRadius());

                    if (circleCollider2D)
                    {
                        circleCollider2D.enabled = true;
                    }
                }

                // The isHurt flag makes the damage happen once, and the end-of-clip check runs
                // only after it, so the effect is never destroyed before the hit.
                if (!isHurt)
                {
                    if (info.normalizedTime >= 0.38f)
                    {
                        isHurt = true;

                        EnemyManager.Instance.AllEnemyPercentHurt(0.6f);
                        if (audioSource && explo)
                        {
                            audioSource.PlayOneShot(explo);
                        }
                        foreach (var enemy in EnemyManager.Instance.enemySet)
                        {
                            if (enemy != null)
                                ParticleManager.Instance.ParticlePlay("HitBerserker", enemy.transform.position, Quaternion.identity, Vector3.one);
                        }
                    }
                }
                else
                {
                    if (info.normalizedTime >= 1.0f)
                    {
                        Destroy(effectObj);
                        yield break;
                    }
                }
                yield return null;
            }
            else
            {
                // With no spawned effect, the coroutine ends at once and deals no damage.
                yield break;
            }
        }
    }

    IEnumerator CircleColliderRadius()
    {
        float radius = circleCollider2D ? circleCollider2D.radius : 0f;

        float targetRadius = 1.8f;

        float totalTime = 0;
        float intervalTime = 0.2f;

        var wait = new WaitForFixedUpdate();

        while (true)
        {
            totalTime += Time.fixedDeltaTime;

            // Clamp01 lands the last step exactly on 1.8; with a fixedDeltaTime of 0.02, the
            // radius reaches its halfway value after 0.1 seconds and the target after 0.2.
            float ratio = Mathf.Clamp01(totalTime / intervalTime);

            float newRadius = Mathf.Lerp(radius, targetRadius, ratio);

            if (circleCollider2D)
            {
                circleCollider2D.radius = newRadius;
            }

            if (totalTime >= intervalTime)
            {
                break;
            }

            yield return wait;
        }
    }
}
