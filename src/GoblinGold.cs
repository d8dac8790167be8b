/*
 * Summon skill. After the summon animation starts, it takes three gold goblins from the pool and
 * gives each this skill and the hit count. It tracks them in goldGoblinList until each one reports
 * back through RemoveGoldGoblin when it breaks.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class GoblinGold : EnemySkill
{
    EnemyType enemyType;

    public GameObject goldGoblinSrc;
    public int collisionCount = 15;

    /// <summary>
    /// EnemyGoblin reads this list and refuses a new summon while it is non-empty.
    /// </summary>
    public List<GameObject> goldGoblinList = new List<GameObject>();

    void Awake()
    {
        enemyType = GetComponent<EnemyType>();
    }

    public override void Skill()
    {
        enemyType.enemy.anim.CrossFade("summon", 0.1f);
        StartCoroutine(SkillCoroutine());
    }

    IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.3f);

        Vector3 spawnPos = new Vector3(-1f, -1.2f, 0f);
        for (int i = 0; i < 3; i++)
        {
            // Places the three goblins at x = -1, 0 and 1 on the line y = -1.2.
            spawnPos.x = -1f + (i * 1f);
            GameObject tempObj;
            if (ObjectPoolManager.TryGetNextObject("GoldGoblin", spawnPos, Quaternion.identity, out tempObj))
            {
                GoldGoblinObject ggo = tempObj.GetComponent<GoldGoblinObject>();
                if (ggo)
                {
                    ggo.collisionCount = collisionCount;
                    ggo.goblinGold = this;
                }

                ParticleManager.Instance.ParticleBurst("Smoke", 20, spawnPos + new Vector3(0f, 0.4f, 0f), Quaternion.identity, 1f);
                goldGoblinList.Add(tempObj);
                GameManager.Instance.AddShootMonsterTooSaChe(tempObj);
            }
        }

        yield return new WaitForSeconds(0.3f);

        // Ends the cast, which releases the enemy and restarts its cool-down.
        enemyType.SkillOverReCoolTime();
    }

    public void RemoveGoldGoblin(GameObject gg)
    {
        if (goldGoblinList.Contains(gg))
        {
            goldGoblinList.Remove(gg);
        }
    }
}
