/*
 * Random-skill wrapper: Fire picks one entry of skills and runs its SkillFire as a coroutine on
 * that skill's own component, so the chosen skill's StopSkill can reach it. StopSkill forwards the
 * call once, then resets the index to -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillJoker : Skill
{
    public Skill[] skills;
    private int usingSkillNum = -1;
    public override void Fire ()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.JOKER, 1);
        usingSkillNum = Random.Range(0, skills.Length);
        StartCoroutine(SkillFire());
    }

    public override void StopSkill ()
    {
        if(usingSkillNum!=-1)
        {
            skills[usingSkillNum].StopSkill();
            usingSkillNum = -1;
        }
    }
    public override IEnumerator SkillFire()
    {
        skills[usingSkillNum].StartCoroutine(skills[usingSkillNum].SkillFire());
        yield return null;
    }
}
