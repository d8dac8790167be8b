/*
 * Bomb-throw skill. It plays grab, and after 0.52 s switches to throw and takes a pooled bomb,
 * parented to the arm so it follows the throwing motion. 0.12 s later the bomb goes back to its
 * previous parent and is fired either straight down or toward the player's bar. The cast ends 0.4
 * s after that.
 */
using UnityEngine;
using System.Collections;

public class GoblinThorwBomb : EnemySkill
{
    EnemyType enemyGoblin;

    [SerializeField]
    Transform armTrans;
    [SerializeField]
    bool isFireToPlayer = false;

    Ball myFireBall;
    GameObject myFireBallObj;

    void Awake()
    {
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

        Transform prevParent=null;
        Transform ballTrans=null;

        if (armTrans != null)
        {
            if (ObjectPoolManager.TryGetNextObject("GoblinBomb",armTrans.position,armTrans.rotation, out myFireBallObj))
            {
                ballTrans = myFireBallObj.transform;
                prevParent = ballTrans.parent;
                ballTrans.localRotation = Quaternion.identity;
                ballTrans.localScale = Vector3.one;
                // Parenting while keeping the world position, then zeroing localPosition, puts the
                // bomb exactly on the arm point.
                ballTrans.SetParent(armTrans, true);
                ballTrans.localPosition = Vector3.zero;

                GameManager.Instance.AddShootMonsterTooSaChe(myFireBallObj);
            }
        }

        yield return new WaitForSeconds(0.12f);

        AudioManager.Instance.ThrowSound();
        if (ballTrans != null)
        {
            ballTrans.SetParent(prevParent, true);
            EnemyBall eb = myFireBallObj.GetComponent<EnemyBall>();
            if (eb != null)
            {
                if (isFireToPlayer)
                {
                    Vector3 dir = GameManager.Instance.characterBarGroup.transform.position - this.transform.position;
                    dir.Normalize();
                    eb.Fire(dir, true);
                    // Turns the bomb so its local down axis points along its flight direction.
                    ballTrans.up = -dir;
                }
                else
                {
                    eb.Fire(Vector3.down, true);
                }
            }
        }

        yield return new WaitForSeconds(0.4f);

        enemyGoblin.SkillOverReCoolTime();
    }
}
