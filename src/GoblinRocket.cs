/*
 * Rocket skill. It starts the rocket animation and fires three pooled rockets from bagObjTrans 0.3
 * s apart. A further second later it ends the cast and returns the animation to idle.
 */
using UnityEngine;
using System.Collections;

public class GoblinRocket : EnemySkill
{
    EnemyType enemyType;
    public Transform bagObjTrans;

    void Awake()
    {
        enemyType = GetComponent<EnemyType>();
    }

    public override void Skill()
    {
        enemyType.enemy.anim.CrossFade("rocket", 0.1f);
        StartCoroutine(SkillCoroutine());
    }

    IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.2f);

        WaitForSeconds wait = new WaitForSeconds(0.3f);
        for (int i = 0; i < 3; i++)
        {
            // Without bagObjTrans no rocket is fired, but the waits still run, so the cast ends on
            // schedule.
            if (bagObjTrans != null)
            {
                GameObject rocketObj;
                ObjectPoolManager.TryGetNextObject("GoblinRocket",bagObjTrans.position,
                    Quaternion.identity, out rocketObj);

                AudioManager.Instance.PlaySFX("goblin_rocket_fire");
            }
            yield return wait;
        }

        yield return new WaitForSeconds(1f);
        enemyType.SkillOverReCoolTime();
        enemyType.enemy.anim.CrossFade("idle", 0.1f);
    }
}
