/*
 * Defence skill for the golem. After a "defence" cross-fade and 0.28 s, it creates defenceObjSrc
 * as a child at spawnLocalPos and passes rotPerSec and objectCount to its GolemDefenceSkill. It
 * calls SkillOverReCoolTime 0.5 s later. The disc it leaves as a child is what
 * EnemyGolem.SkillCast looks for before it picks this skill again.
 */
using System.Collections;
using UnityEngine;

public class GolemDefence : EnemySkill
{
    EnemyGolem enemyGolem;

    public GameObject defenceObjSrc;
    public Vector3 spawnLocalPos = new Vector3(0f, 0.4f, 0f);
    public float rotPerSec = 120f; // 초당 얼마 회전할건지
    public int objectCount = 7; // 원판 몇 칸으로 나눌건지

    GolemDefenceSkill gds;

    private void Awake()
    {
        enemyGolem = GetComponent<EnemyGolem>();
    }

    public override void Skill()
    {
        if (enemyGolem.enemy.isDie)
            return;

        enemyGolem.enemy.anim.CrossFade("defence", 0.15f);

        StartCoroutine(SkillCoroutine());
    }

    IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.28f);

        // The offset is added in world space and is not turned with the golem's rotation.
        Vector3 spawnPos = transform.position + spawnLocalPos;

        if (defenceObjSrc != null)
        {
            // Parenting makes the disc move with the golem and lets GetComponentInChildren in
            // EnemyGolem find it.
            GameObject newObj = Instantiate(defenceObjSrc, spawnPos, Quaternion.identity, transform);

            if (newObj != null)
            {
               gds = newObj.GetComponent<GolemDefenceSkill>();

                if (gds)
                {
                    gds.rotPerSec = rotPerSec;
                    gds.objectCount = objectCount;
                }
            }
        }

        yield return new WaitForSeconds(0.5f);

        enemyGolem.SkillOverReCoolTime();
    }

    private void OnDisable()
    {
        // When this skill is disabled, the last disc it created is hidden too. gds holds only the
        // most recent disc.
        if (gds)
        {
            gds.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws the disc spawn point in the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position + spawnLocalPos, 0.06f);
    }
}
