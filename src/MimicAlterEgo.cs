/*
 * Decoy skill for the mimic. It clears earlier decoys and jumps, and 1 s later hides itself in a
 * random one of three slots while prefab decoys fill the other two. Each decoy gets its
 * MimicAlterEgoObject linked back here so it can heal the body and remove itself from
 * alterEgoList. The skill ends through SkillOver, either when the list empties or when the enemy's
 * hitBeforeAction fires first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MimicAlterEgo : EnemySkill
{
    [HideInInspector]
    public EnemyMimic enemyMimic;

    public List<GameObject> alterEgoList;
    public GameObject mimicAlterEgo3Src;
    public GameObject mimicAlterEgo4Src;

    public float dieGiveHeal = 1f;
    public bool is4 = true;

    /// <summary>
    /// Base of the three slots. i * 1.5 puts them at x = -1.5, 0 and 1.5, with y = 2.
    /// </summary>
    Vector3 spawnPos = new Vector3(-1.5f, 2f, 0f);

    private void Awake()
    {
        enemyMimic = GetComponent<EnemyMimic>();
        alterEgoList = new List<GameObject>();
    }

    public override void Skill()
    {
        if (enemyMimic.enemy.isDie)
            return;

        // Removes decoys left from an earlier cast before new ones are made.
        for(int i = 0; i < alterEgoList.Count; i++)
        {
            if (alterEgoList[i] != null)
            {
                ParticleManager.Instance.ParticleBurst("Smoke", 20, alterEgoList[i].transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);

                Destroy(alterEgoList[i]);
            }
        }

        alterEgoList.Clear();

        StartCoroutine(SkillCoroutine());

        enemyMimic.enemy.anim.CrossFade("jump", 0.1f);
    }

    IEnumerator SkillCoroutine()
    {
        // Assigned with =, so this replaces any earlier hitBeforeAction handler. A hit during the
        // skill ends it at once through SkillOver.
        enemyMimic.enemy.hitBeforeAction = SkillOver;
        yield return new WaitForSeconds(0.5f);

        ParticleManager.Instance.ParticleBurst("Smoke", 20, transform.position + new Vector3(0f, 1f, 0f),Quaternion.identity);

        yield return new WaitForSeconds(0.5f);

        // Resets the model rotation from the jump. Playing "close" at normalized time 1 shows its
        // final pose right away.
        enemyMimic.enemy.modelTrans.rotation = Quaternion.identity;
        if(enemyMimic)
            enemyMimic.enemy.anim.Play("close", 0, 1f);

        // Random.Range(0, 3) gives 0, 1 or 2, which is the slot the real mimic takes.
        int rand = Random.Range(0, 3);

        for(int i = 0; i < 3; i++)
        {
            Vector3 spawnPos = this.spawnPos + new Vector3(i * 1.5f, 0f, 0f);

            ParticleManager.Instance.ParticleBurst("Smoke", 20, spawnPos + new Vector3(0f, 0.4f, 0f), Quaternion.identity);

            if (i == rand)
            {
                // The body moves into its slot, and continue skips that slot, so at most two
                // decoys are made.
                transform.position = spawnPos;
                continue;
            }

            GameObject newObj = null;

            // is4 picks the prefab. If that prefab isn't assigned, the slot stays empty.
            if(is4)
            {
                if(mimicAlterEgo4Src)
                    newObj = Instantiate(mimicAlterEgo4Src, spawnPos, Quaternion.identity);
            }
            else if(mimicAlterEgo3Src)
                newObj = Instantiate(mimicAlterEgo3Src, spawnPos, Quaternion.identity);

            if (newObj != null)
            {
                alterEgoList.Add(newObj);

                MimicAlterEgoObject mimiced = newObj.GetComponent<MimicAlterEgoObject>();

                if(mimiced)
                {
                    // The back link lets the decoy drop itself from alterEgoList on disable and
                    // heal this body on death.
                    mimiced.myBody = this;
                    mimiced.dieGiveHeal = dieGiveHeal;
                }

                GameManager.Instance.AddShootMonsterTooSaChe(newObj);
            }
        }

        StartCoroutine(WaitForSkillOver());
    }

    IEnumerator WaitForSkillOver()
    {
        // alterEgoList shrinks as each decoy's OnDisable removes it. If no decoy was created, the
        // wait ends almost at once.
        yield return new WaitUntil(() => alterEgoList.Count <= 0);

        SkillOver();

        enemyMimic.enemy.hitBeforeAction -= SkillOver;
    }

    public void SkillOver()
    {
        // Stops the pending decoy setup or wait, so SkillOver can't run twice from both end paths.
        StopAllCoroutines();
        enemyMimic.SkillOverReCoolTime();

        for (int i = 0; i < alterEgoList.Count; i++)
        {
            if (alterEgoList[i] != null)
            {
                ParticleManager.Instance.ParticleBurst("Smoke", 20, alterEgoList[i].transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);

                // Destroy takes effect at the end of the frame. The decoys' OnDisable therefore
                // runs after Clear and finds nothing to remove.
                Destroy(alterEgoList[i]);
            }
        }

        alterEgoList.Clear();
    }    
}
