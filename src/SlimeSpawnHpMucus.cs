/*
 * An enemy skill that spawns 1 to 3 hp mucus objects from a pool, using the brain variant or the
 * candle variant. Each object is launched upward with a small random sideways tilt and given the
 * boss as its target. After the attack animation starts, one object spawns every 0.4 seconds. The
 * coroutine then waits out the rest of a 1.5-second window before restarting the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlimeSpawnHpMucus : EnemySkill
{
    private EnemySlime enemySlime = null;

    public bool isBrain = false;

    private int spawnCount = 3;

    private void Awake()
    {
        enemySlime = GetComponent<EnemySlime>();
    }

    public override void Skill()
    {
        if(enemySlime.enemy.isDie)
            return;

        // The integer Range excludes 4, so the count is 1, 2 or 3.
        spawnCount = UnityEngine.Random.Range(1, 4);

        StartCoroutine(SpawnHpMucus());
    }

    private IEnumerator SpawnHpMucus()
    {
        // Wait Animation
        if(enemySlime.enemy.anim)
        {
            enemySlime.enemy.anim.CrossFade("atk_3", 0.15f);
        } 

        for (int i = 0; i < spawnCount; i++)
        {

            yield return new WaitForSeconds(0.4f);

            GameObject newObj;

            if(isBrain)
            {
                if(ObjectPoolManager.TryGetNextObject("BrainHpMucus", transform.position + new Vector3(0, 0.4f, 0), Quaternion.identity, out newObj))
                {

                }
            }
            else
            {
                if(ObjectPoolManager.TryGetNextObject("CandleHpMucus", transform.position + new Vector3(0, 0.4f, 0), Quaternion.identity, out newObj))
                {
                    
                }
            }
            
            // Setup depends only on whether newObj holds an object, not on the result of the pool
            // call.
            if(newObj != null)
            {
                SlimeHpMucus hpObj = newObj.GetComponent<SlimeHpMucus>();
                
                if(hpObj)
                {
                    // A sideways part within ±0.2 against 0.6 upward, once normalised, tilts the
                    // jump at most about 18° from vertical.
                    Vector3 spawnJumpDir = new Vector3(Random.Range(-0.2f, 0.2f),
                                                     0.6f,
                                                     0);
                    spawnJumpDir.Normalize();
                    hpObj.PushJumping(spawnJumpDir, 4.0f, Random.Range(1.0f, 1.2f));
                    hpObj.SetTargetTrans(EnemyManager.Instance.bossEnemy.transform);
                } 

                GameManager.Instance.AddShootMonsterTooSaChe(newObj);
            }

            // The sound plays on every step, even when no object was spawned.
            AudioManager.Instance.SlimeFire();
        }
        
        // Keeps the skill at 1.5 s in total: three spawns use 1.2 s and wait 0.3 more, while one
        // spawn uses 0.4 s and waits 1.1.
        yield return new WaitForSeconds(1.5f - spawnCount * 0.4f);

        enemySlime.SkillOverReCoolTime();
    }
}
