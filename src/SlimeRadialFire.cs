/*
 * An enemy skill that fires fireCount slime mucus balls in a fan from just above the slime. Skill
 * makes the slime jump, stops its shadow from moving and turns off hit reactions. The coroutine
 * then fires after 1.7 seconds, and 0.3 seconds later it lets the shadow move again, restarts the
 * cooldown and turns hit reactions back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlimeRadialFire : EnemySkill
{
    private EnemySlime enemySlime = null;
    
    public int fireCount = 3;

    public float intervalAngle = 15.0f;

    [Range(0.0f, 360.0f)]
    public float startAngle = 210.0f;

    public int slimeNumber = 1;

    private void Awake()
    {
        enemySlime = GetComponent<EnemySlime>();
    }

    public override void Skill()
    {
        // A dead slime does nothing, and its cooldown is not restarted.
        if(enemySlime.enemy.isDie)
            return;

        enemySlime.enemy.isReactionHit = false;
        
        enemySlime.enemy.enemyShadow.DontMove();
        
        enemySlime.Jump();
        
        // fire
        StartCoroutine(SkillCoroutine());
    }

    private IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(1.7f);

        Vector3 spawnPos = transform.position + new Vector3(0, 0.45f, 0);

        for (int i = 0; i < fireCount; i++)
        {
           // Each ball sits intervalAngle further round: the defaults give 210, 225 and 240
           // degrees, and 210 points along about (−0.87, −0.5), down and toward −x. The ball
           // spawns 0.7 along its direction and is rotated by its angle plus 90.
           float fireAngle = this.startAngle + this.intervalAngle * i;
            float angle = fireAngle * Mathf.Deg2Rad;
            Vector3 dir = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
            float zRotation = fireAngle + 90.0f;
            
            if(ObjectPoolManager.TryGetNextObject("SlimeMucus", spawnPos + dir * 0.7f, Quaternion.Euler(0, 0, zRotation), out GameObject newObj))
            {
                // Registered with GameManager as soon as the pool returns it, even if it has no
                // SlimeMucusBall.
                GameManager.Instance.AddShootMonsterTooSaChe(newObj);
                SlimeMucusBall ball = newObj.GetComponent<SlimeMucusBall>();
                
                if(ball != null)
                {
                    ball.Fire(dir, true);

                    ball.SetMucus(slimeNumber);
                }
            }
        }

        AudioManager.Instance.SlimeFire();

        yield return new WaitForSeconds(0.3f);
        
        enemySlime.enemy.enemyShadow.DoMove();
        
        enemySlime.SkillOverReCoolTime();
        
        enemySlime.enemy.isReactionHit = true;
    }
}
