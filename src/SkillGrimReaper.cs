/*
 * Reaper strike: after a realtime delay, an effect prefab appears at the world origin and its
 * Animator's progress on layer 0 is polled each frame. At 40% of the clip,
 * AllEnemyPercentHurt(0.35) runs and each enemy in enemySet gets a hit particle. Once the clip
 * completes, the effect is destroyed and the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillGrimReaper : Skill
{
    private Animator skillAnim;
    private GameObject skillObj;

    public GameObject grimReaperSkillEffect;

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.GRIMREAPER, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);
        if (grimReaperSkillEffect)
        {
            skillObj = Instantiate(grimReaperSkillEffect, Vector3.zero, Quaternion.identity);
            if(skillObj != null)
            {
                skillAnim = skillObj.GetComponent<Animator>();
            }
        }
        StartCoroutine(SkillAnimCoroutine());
    }

    private IEnumerator SkillAnimCoroutine()
    {
        yield return null;
        AudioManager.Instance.PlaySFX( "reaper_temp01" );
        // This flag makes the damage run only once, even though normalizedTime stays above 0.4 on
        // later frames.
        bool isHurtEnemy = false;

        while (true)
        {
            // With no Animator, the loop only idles each frame until StopSkill stops it.
            if (skillAnim != null)
            {
                AnimatorStateInfo info = skillAnim.GetCurrentAnimatorStateInfo(0);

                if(!isHurtEnemy && info.normalizedTime >= 0.4f)
                {
                    isHurtEnemy = true;
                    EnemyManager.Instance.AllEnemyPercentHurt(0.35f);

                    foreach( Enemy nowEnemy in EnemyManager.Instance.enemySet )
                    {
                        if(nowEnemy != null)
                        {
                            ParticleManager.Instance.ParticlePlay( "HitBerserker",
                                nowEnemy.transform.position,
                                Quaternion.identity,
                                Vector3.one );
                        }
                    }
                }

                if (info.normalizedTime >= 1.0f)
                {
                    if(skillObj != null)
                    {
                        Destroy(skillObj);
                    }
                    yield break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Destroys the effect and stops the polling, so the damage is skipped if progress had not yet
    /// reached 0.4.
    /// </summary>
    public override void StopSkill()
    {
        if (skillObj != null)
        {
            Destroy(skillObj);
        }

        StopAllCoroutines();
    }
}
