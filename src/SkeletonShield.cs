/*
 * Skeleton shield skill. After 0.3 s it spawns a shield, keeps it on the skeleton's position each
 * LateUpdate, and passes it the hit count. A hit on the enemy runs hitBeforeAction, which destroys
 * the shield, ends the cooldown and stops this skill's coroutines. Otherwise the shield is removed
 * after skillDestroyTime. SkeletonShieldSkill can also end the skill itself when its hits run out.
 */
#region System

using System.Collections;
using UnityEngine;

#endregion

public class SkeletonShield : EnemySkill
{
    private EnemyType enemyType;

    public GameObject skeletonShieldSrc;
    private Transform target;
    [HideInInspector] public Transform transform; // Local Transform

    public int touchCollisionCount = 3;
    public float skillDestroyTime = 4f;

    private void Awake()
    {
        enemyType = GetComponent<EnemyType>();
        transform = GetComponent<Transform>();
    }

    public override void Skill()
    {
        if (enemyType.enemy.isDie)
        {
            return;
        }

        enemyType.enemy.anim.CrossFade("shield", 0.1f);
        StartCoroutine(SkillCoroutine());
    }

    private IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.3f);
        if (skeletonShieldSrc != null)
        {
            var obj = Instantiate(skeletonShieldSrc);
            if (obj)
            {
                target = obj.transform;
                target.localPosition = Vector3.zero;
                target.localRotation = Quaternion.identity;
                target.localScale = Vector3.one;
                var shield = obj.GetComponent<SkeletonShieldSkill>();
                if (shield != null)
                {
                    shield.enemyType = enemyType;
                    shield.touchCollisionCount = touchCollisionCount;
                    // The plain assignment replaces any earlier handler before the other two are
                    // added, so the three run in this order.
                    enemyType.enemy.hitBeforeAction = shield.DestroyThisObject;
                    enemyType.enemy.hitBeforeAction += enemyType.SkillOverReCoolTime;
                    enemyType.enemy.hitBeforeAction += StopAllCoroutines;
                }

                // Subtracts the 0.3 s already waited so the whole skill lasts skillDestroyTime.
                // For example, 4 s gives a 3.7 s wait here.
                yield return new WaitForSeconds(skillDestroyTime - 0.3f);

                // A shield broken by its hits has already ended the skill.
                if (obj != null)
                {
                    if (shield != null)
                    {
                        shield.DestroyThisObject();
                    }

                    enemyType.SkillOverReCoolTime();
                    // Clears the handlers so later hits no longer reach the destroyed shield or
                    // this skill.
                    enemyType.enemy.hitBeforeAction = null;
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (target != null)
        {
            // LateUpdate runs after Update, so the shield follows where the skeleton ended up this
            // frame.
            target.position = transform.position;
        }
    }
}
