/*
 * Base for character skills: Fire starts one, SkillFire runs its timed part, and StopSkill cancels
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public abstract class Skill : MonoBehaviour
{
    public SKILLTYPE skillType;
    public abstract void Fire();
    public abstract IEnumerator SkillFire();
    public abstract void StopSkill();
}
