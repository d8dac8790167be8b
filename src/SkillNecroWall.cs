/*
 * The necromancer's bone wall (his first skill): after the cut scene it raises wallSrc, a solid barrier under the hero
 * bar, for durationTime seconds; balls that slip past the heroes bounce off it back up. Needs wallSrc: a BoxCollider2D
 * as wide as the field.
 */
using System.Collections;
using UnityEngine;

public class SkillNecroWall : Skill
{
    public GameObject wallSrc;
    public float durationTime = 5f;
    public Vector3 offset = new Vector3(0f, -0.9f, 0f);

    GameObject wallObj;

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.NECRO, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);

        Vector3 pos = GameManager.Instance.characterBarGroup.transform.position + offset;
        pos.x = 0f;
        GameObject wall = wallObj = Instantiate(wallSrc, pos, Quaternion.identity);

        yield return new WaitForSeconds(durationTime);

        Destroy(wall);
    }

    public override void StopSkill()
    {
        StopAllCoroutines();
        if (wallObj)
        {
            Destroy(wallObj);
        }
    }
}
