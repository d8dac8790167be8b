/*
 * Slime spit skill. It plays atk_1 and, after 0.37 s, plays the fire sound and takes a mucus
 * projectile from the pool at firePos from the slime. It registers the projectile with
 * GameManager, fires it at the character bar group and passes it slimeNumber. The cooldown ends
 * 0.8 s later.
 */
#region System

using System.Collections;
using UnityEngine;

#endregion

[RequireComponent(typeof(EnemySlime))]
public class SlimeFire : EnemySkill
{
    private EnemyType enemyType;
    [SerializeField] private Vector3 firePos = new Vector3(-0.08f, 0.25f, 0f);
    [Range(0f, 1f)]
    [SerializeField] private float ballScale = 1f;
    public int slimeNumber = 1;

    private void Awake()
    {
        // RequireComponent ensures an EnemySlime exists; it is stored through its EnemyType base.
        enemyType = GetComponent<EnemySlime>();
    }

    public override void Skill()
    {
        if (enemyType.enemy.isDie) { return; }

        StartCoroutine(Fire());
        enemyType.enemy.anim.CrossFade("atk_1", 0.1f);
    }

    private IEnumerator Fire()
    {
        yield return new WaitForSeconds(0.37f);

        AudioManager.Instance.SlimeFire();

        // The offset is neither scaled nor mirrored, so it stays the same whichever way the model
        // faces.
        if (ObjectPoolManager.TryGetNextObject("SlimeMucus", transform.position + firePos, Quaternion.identity,
            out GameObject newObj))
        {
            newObj.transform.localScale = new Vector3(ballScale, ballScale, ballScale);
            GameManager.Instance.AddShootMonsterTooSaChe(newObj);

            var ball = newObj.GetComponent<SlimeMucusBall>();
            if (ball)
            {
                Vector3 dir = (GameManager.Instance.characterBarGroup.transform.position - transform.position);
                dir.Normalize();
                ball.transform.up = -dir;
                ball.Fire(dir, true);

                // slimeNumber is passed to SetMucus after Fire is called.
                ball.SetMucus(slimeNumber);
            }
        }

        yield return new WaitForSeconds(0.8f);

        enemyType.SkillOverReCoolTime();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position + firePos, 0.04f);
    }
}
