/*
 * Plays "open", and after 0.3 s creates skillSrc at this object's position with scale one.
 * SkillOverReCoolTime is called 3 s after that.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class MimicJunkOpen : EnemySkill
{
    EnemyType enemyType;
    public GameObject skillSrc;

    private void Awake()
    {
        enemyType = GetComponent<EnemyType>();
    }

    public override void Skill()
    {
        if (enemyType.enemy.isDie)
            return;

        StartCoroutine(SkillCoroutine());

        enemyType.enemy.anim.CrossFade("open", 0.1f);
    }

    IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.3f);        

        if (skillSrc != null)
        {
            // The spawned object has no parent, so it stays where it was created if the enemy
            // moves.
            GameObject newObj = Instantiate(skillSrc, transform.position, Quaternion.identity);
            newObj.transform.localScale = Vector3.one;
        }

        yield return new WaitForSeconds(3f);

        enemyType.SkillOverReCoolTime();
    }
}
