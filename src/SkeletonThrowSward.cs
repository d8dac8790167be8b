/*
 * Skeleton sword-throw skill. It plays the sword animation and, after 0.6 s, takes a projectile
 * from the object pool at an offset from the skeleton. It registers the projectile with
 * GameManager and fires it toward the character bar group. 0.4 s later it ends the cooldown and
 * returns to idle.
 */
#region System

using System.Collections;
using UnityEngine;

#endregion

public class SkeletonThrowSward : EnemySkill
{
    private EnemyType enemyType;
    [SerializeField] private Vector3 firePos = new Vector3(-0.44f, 0.6f, 0f);
    [Range(0f, 1f)]
    [SerializeField] private float ballScale = 1f;

    private void Awake()
    {
        enemyType = GetComponent<EnemyType>();
    }

    public override void Skill()
    {
        if (enemyType.enemy.isDie) { return; }
        StartCoroutine(Fire());
        enemyType.enemy.anim.CrossFade("sword", 0.1f);
    }

    private IEnumerator Fire()
    {
        yield return new WaitForSeconds(0.6f);

        // The offset scales with the model's x scale and flips when the model is rotated around Y.
        // For example, x -0.44 at scale 0.5 becomes 0.22 when flipped.
        var fireOffsetPos = firePos * enemyType.enemy.modelTrans.localScale.x;
        if (enemyType.enemy.modelTrans.rotation.eulerAngles.y != 0)
        {
            fireOffsetPos.x = -fireOffsetPos.x;
        }

        if (ObjectPoolManager.TryGetNextObject("SkeletonSward", transform.position + fireOffsetPos, Quaternion.identity,
            out GameObject newObj))
        {
            newObj.transform.localScale = new Vector3(ballScale, ballScale, ballScale);
            GameManager.Instance.AddShootMonsterTooSaChe(newObj);

            var ball = newObj.GetComponent<SkeletonSwardBall>();
            if (ball)
            {
                Vector3 dir = (GameManager.Instance.characterBarGroup.transform.position - transform.position);
                dir.Normalize();
                // Points the projectile's up axis away from the target, so its bottom leads in the
                // direction of travel.
                ball.transform.up = -dir;
                ball.Fire(dir, true);
            }
        }

        yield return new WaitForSeconds(0.4f);

        enemyType.SkillOverReCoolTime();
        enemyType.enemy.anim.CrossFade("idle", 0.1f);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // The gizmo draws firePos without the scaling and flipping that Fire applies.
        Gizmos.DrawWireSphere(transform.position + firePos, 0.04f);
    }
}
