/*
 * Runs the musician's skill: after the cut scene and 1.41 s of real time, it plays "muse_skill"
 * and calls GameManager.MusicianBuffOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillMusician : Skill
{
    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.MUSICIAN, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);
        AudioManager.Instance.PlaySFX("muse_skill");
        GameManager.Instance.MusicianBuffOn();
    }

    /// <summary>
    /// Nothing is stopped here, so a SkillFire already waiting still plays the sound and turns the
    /// buff on.
    /// </summary>
    public override void StopSkill()
    {

    }
}
