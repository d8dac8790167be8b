/*
 * Boss-punch skill: after a realtime delay it rolls a hit count from 1 to 5, then hits the boss
 * that many times, 0.4 s apart. Each hit spawns an effect near the boss and calls
 * HurtDamagePercent(damage).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFighter : Skill
{
    private int hitCount = 1;
    public float damage = 0.4f;

    public GameObject fighterSkillSrc;

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.FIGHTER, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine( SkillFire() );
    }

    public override IEnumerator SkillFire ()
    {
        yield return new WaitForSecondsRealtime(1.41f);
        // Each 20-wide band of the 0–100 roll maps to one count, so each count has about 20% odds;
        // for example, a roll of 47.3 gives 3 hits.
        float rand = Random.Range(0.0f, 100.0f);

        if (rand <= 20.0f)
        {
            hitCount = 1;
        }
        else if (rand <= 40.0f)
        {
            hitCount = 2;
        }
        else if (rand <= 60.0f)
        {
            hitCount = 3;
        }
        else if (rand <= 80.0f)
        {
            hitCount = 4;
        }
        else
        {
            hitCount = 5;
        }

        StartCoroutine(SkillCoroutine());
    }

    private void Hit()
    {
        if (fighterSkillSrc != null)
        {
            // The offset spreads the effect up to 0.5 units either side of the boss and up to 0.7
            // above it.
            Vector3 randomPos = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(0.0f, 0.7f), 0);

            Instantiate(fighterSkillSrc, EnemyManager.Instance.bossEnemy.transform.position + randomPos, Quaternion.identity);
        }

        EnemyManager.Instance.bossEnemy.HurtDamagePercent(damage);
    }

    /// <summary>
    /// The first hit lands at once, so five hits span four waits, or 1.6 s.
    /// </summary>
    private IEnumerator SkillCoroutine()
    {
        var wait = new WaitForSeconds(0.4f);

        Hit();
        if (hitCount == 1)
        {
            yield break;
        }

        yield return wait;

        Hit();
        if (hitCount == 2)
        {
            yield break;
        }

        yield return wait;

        Hit();
        if (hitCount == 3)
        {
            yield break;
        }

        yield return wait;

        Hit();
        if (hitCount == 4)
        {
            yield break;
        }

        yield return wait;

        Hit();
    }

    public override void StopSkill()
    {
        StopAllCoroutines();
    }
}
