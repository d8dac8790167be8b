using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillMultiShot : Skill
{
    public int arrowCount = 5;
    public float spreadAngle = 10.0f;

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.ARCHER, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        // Real time, so a changed Time.timeScale does not stretch this wait.
        yield return new WaitForSecondsRealtime(1.41f);
        AudioManager.Instance.PlaySFX("archer_skill");

        Vector3 spawnPos = transform.position + new Vector3(0.0f, 1.5f, 0.0f);
        GameObject newObj;

        // A fan of arrows around straight up.
        for (int i = 0; i < arrowCount; i++)
        {
            // This centres the fan on straight up. With 5 arrows and 10°, i = 0..4 gives -20, -10,
            // 0, 10 and 20°. With 4 arrows it gives -15, -5, 5 and 15°, so no arrow flies straight
            // up.
            Quaternion rot = Quaternion.Euler(0.0f, 0.0f, (i - (arrowCount - 1) * 0.5f) * spreadAngle);
            // A pool that runs dry only skips that arrow; the loop goes on with the rest.
            if (ObjectPoolManager.TryGetNextObject("MultiShotBall", spawnPos, rot, out newObj))
            {
                Ball newBall = newObj.GetComponent<Ball>();
                if (newBall != null)
                {
                    // Rotating up by the same quaternion makes each arrow's flight match its spawn
                    // rotation.
                    newBall.Fire(rot * Vector3.up, true, false);
                }
            }
        }
    }

    public override void StopSkill()
    {
        StopAllCoroutines();
    }
}
