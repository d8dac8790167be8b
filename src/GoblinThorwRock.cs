/*
 * Rock-throw skill. It cross-fades to "grab", and 0.52 s later plays "throw" and snaps a pooled
 * rock named rockName onto armTrans. After 0.12 s it returns the rock to its earlier parent and
 * fires it toward characterBarGroup or straight down, then calls SkillOverReCoolTime 0.4 s later.
 */
using System.Collections;
using UnityEngine;

public class GoblinThorwRock : EnemySkill
{
    [SerializeField]
    Transform armTrans;
    [SerializeField]
    bool isFireToPlayer;

    EnemyType enemyGoblin;
    Ball myFireBall;
    GameObject myFireBallObj;

    public string rockName = "GoblinRock";

    private void Awake()
    {
        // Gets whichever EnemyType subclass sits on this object, so goblin and mimic types can
        // both use this skill.
        enemyGoblin = GetComponent<EnemyType>();
    }

    public override void Skill()
    {
        enemyGoblin.enemy.anim.CrossFade("grab", 0.1f);
        StartCoroutine(SkillCoroutine());
    }

    IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.52f);

        enemyGoblin.enemy.anim.Play("throw");

        Transform prevParent = null;
        Transform ballTrans = null;

        if (armTrans != null && ObjectPoolManager.TryGetNextObject(rockName, armTrans.position, armTrans.rotation, out myFireBallObj))
        {
            // 돌을 팔로 잡아오기
            ballTrans = myFireBallObj.transform;
            // The rock's parent is saved so that releasing it at the throw puts it back where the
            // pool had it.
            prevParent = ballTrans.parent;
            ballTrans.localRotation = Quaternion.identity;
            ballTrans.localScale = Vector3.one;

            // Keeping the world pose and then zeroing the local position snaps the rock onto the
            // arm pivot and lets it follow the arm during the windup.
            ballTrans.SetParent(armTrans, true);
            ballTrans.localPosition = Vector3.zero;

            GameManager.Instance.AddShootMonsterTooSaChe(myFireBallObj);
        }

        yield return new WaitForSeconds(0.12f);

        AudioManager.Instance.ThrowSound();

        // ballTrans stays null when armTrans is missing or the pool gives no rock. Nothing is then
        // fired, but the cooldown below still runs.
        if (ballTrans != null)
        {
            ballTrans.SetParent(prevParent, true);

            EnemyBall ball = myFireBallObj.GetComponent<EnemyBall>();

            if (ball != null)
            {
                if (isFireToPlayer)
                {
                    // The aim is taken from the goblin's own position, not from the arm where the
                    // rock sits.
                    Vector3 targetDir = (GameManager.Instance.characterBarGroup.transform.position - transform.position).normalized;
                    ball.Fire(targetDir);
                    // Sets the rock's up axis opposite to its flight, so its -up side leads.
                    ballTrans.up = -targetDir;
                }
                else
                    ball.Fire(Vector3.down);
            }
        }

        yield return new WaitForSeconds(0.4f);
        enemyGoblin.SkillOverReCoolTime();
    }
}
