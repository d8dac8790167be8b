/*
 * Picks and starts one random skill for the golem. It rerolls while the pick is a GolemDefence and
 * a GolemDefenceSkill disc is still under this object, so only one disc exists at a time.
 */
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class EnemyGolem : EnemyType
{
    public override void SkillCast()
    {
        enemy.isEnemyStop = true;
        int rand = Random.Range(0, mySkillList.Length);

        while (true)
        {
            // GetComponentInChildren finds a disc that GolemDefence parented to this golem. While
            // one is there, a new index is drawn from 0 to mySkillList.Length - 1.
            if (mySkillList[rand] is GolemDefence)
            {
                GolemDefenceSkill gd = GetComponentInChildren<GolemDefenceSkill>();
                if (gd != null)
                {
                    rand = Random.Range(0, mySkillList.Length);
                    continue;
                }
            }

            break;
        }

        if (enemy.IsInvoking("HitOver"))
        {
            Debug.Log("cancelinvoke hitover");
            enemy.CancelInvoke("HitOver");
        }

        enemy.isReactionHit = false;

        mySkillList[rand].Skill();
    }
}
