/*
 * Throws the warrior's sword: after the warrior's cut scene and 1.41 s of real time, SkillFire
 * fires one pooled "SwardBall" straight up from 1.5 units above the hero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillSward : Skill
{
    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.WARRIOR, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);

        Vector3 spawnPos = transform.position + new Vector3(0.0f, 1.5f, 0.0f);
        GameObject newObj;

        // An empty pool gives no sword, and the skill ends silently.
        if (ObjectPoolManager.TryGetNextObject("SwardBall", spawnPos, Quaternion.identity, out newObj))
        {
            Ball newBall = newObj.GetComponent<Ball>();
            if (newBall != null)
            {
                newBall.Fire(Vector3.up, true, false);
            }
        }
    }

    public override void StopSkill()
    {
        // Stopping during the wait means no sword is fired.
        StopAllCoroutines();
    }
}
