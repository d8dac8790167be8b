/*
 * Party heal: after a realtime delay it passes healAmount, 0.12 by default, to the character bar
 * group's HealMyCharacter. StopSkill does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillHeal : Skill
{
    [Range(0.0f,1.0f)]
    public float healAmount = 0.12f;

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.HEALER, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);
        GameManager.Instance.characterBarGroup.HealMyCharacter(healAmount);
    }

    public override void StopSkill()
    {
        
    }
}
