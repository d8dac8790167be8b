/*
 * Goblin version of the skill pick. It draws again whenever the pick is a GoblinGold summon whose
 * earlier gold goblins are still in its list, so a new summon happens only after every previous
 * one is gone. Any other skill is taken at once.
 */
using UnityEngine;

public class EnemyGoblin : EnemyType {
    public override void SkillCast()
    {
        enemy.isEnemyStop = true;
        int id = UnityEngine.Random.Range(0, mySkillList.Length);
        while (true)
        {
            if (mySkillList[id] is GoblinGold)
            {
                GoblinGold gg = mySkillList[id] as GoblinGold;
                if (gg != null)
                {
                    if (gg.goldGoblinList.Count > 0)
                    {
                        id = UnityEngine.Random.Range(0, mySkillList.Length);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }        
        mySkillList[id].Skill();
    }
}
