/*
 * Runs the mage warrior's second skill. After the cut scene and 1.41 s of real time, SkillFire
 * turns the magic area's box collider on for durationTime seconds of scaled game time and then off
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillMageWarriorMagic : Skill
{
    public float durationTime = 2.0f;

    public MageWarriorMagicCollision magicCollision;

    private void Awake()
    {
        // An Inspector reference wins; otherwise the first MageWarriorMagicCollision on this
        // object or its children is used.
        if (magicCollision == null)
        {
            magicCollision = GetComponentInChildren<MageWarriorMagicCollision>();
        }
    }

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.MAGEWARRIOR, 2);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);

        // The collision hurts every monster inside it each 0.4 s while its collider is on.
        magicCollision.OnBoxCollider();
        yield return new WaitForSeconds(durationTime);
        magicCollision.OffBoxCollider();
    }

    public override void StopSkill()
    {
        StopAllCoroutines();
        // StopAllCoroutines skips the Off call in SkillFire, so the collider is turned off here as
        // well.
        magicCollision.OffBoxCollider();
    }
}
