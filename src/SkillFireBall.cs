/*
 * Fireball volley: after a realtime delay, one pooled ball fires straight up at once, and more
 * follow every firePerSec seconds until durationTime has passed. StopSkill ends the volley by
 * stopping every coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFireBall : Skill
{
    public float durationTime = 0.8f;
    public float firePerSec = 0.2f;

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.MAGE, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);
        StartCoroutine(FireCoroutine());
    }

    public override void StopSkill()
    {
        StopAllCoroutines();
    }

    private IEnumerator FireCoroutine()
    {
        Vector3 spawnPos = transform.position + new Vector3 ( 0.0f, 1.5f, 0.0f );

        GameObject newObj;

        // When TryGetNextObject returns false, no ball fires for that tick.
        if (ObjectPoolManager.TryGetNextObject("火球", spawnPos, Quaternion.identity, out newObj))
        {
            Ball newBall = newObj.GetComponent<Ball>();
            if (newBall != null)
            {
                newBall.Fire(Vector3.up,true,false);
            }
        }

        float totalTime = 0.0f;
        float fireTime = 0.0f;
        while(true)
        {
            totalTime += Time.deltaTime;
            fireTime += Time.deltaTime;
           
            // The duration check comes before the fire check, so with 0.8 and 0.2 the timer fires
            // at 0.2, 0.4 and 0.6 and the loop ends at 0.8. That makes four balls, counting the
            // first.
            if(totalTime>=durationTime)
            {
                break;
            }

            if(fireTime>=firePerSec)
            {
                // Subtracting keeps the overshoot, so uneven frame times do not make the interval
                // drift.
                fireTime -= firePerSec;
                spawnPos = transform.position + new Vector3 ( 0.0f, 1.4f, 0.0f );
                if (ObjectPoolManager.TryGetNextObject("火球", spawnPos, Quaternion.identity, out newObj))
                {
                    Ball newBall = newObj.GetComponent<Ball>();
                    if (newBall != null)
                    {
                        newBall.Fire(Vector3.up, true, false);
                    }
                }
            }
            yield return null;
        }
    }
}
