/*
 * Picks one of two spells at random after a realtime delay: a meteor shower or a blizzard. Meteors
 * appear one every 0.3 s, three in all, each in a distinct cell of a 3x3 grid. The blizzard is one
 * instance placed at the world origin. StopSkill halts only the meteor coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SkillElementalMaster : Skill
{
    public GameObject meteorObjectSrc;
    public GameObject blizzardObjectSrc;
    private Vector3[] meteorSpawnPoints;

    private List<int> overlapCheck = new List<int>();

    public override void Fire ()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.ELEMENTALMASTER, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);
        // Random.Range with ints excludes the upper bound, so rand is 0 or 1 with equal odds.
        int rand = Random.Range(0, 2);
        Vector3 spawnPos = transform.position + new Vector3(0, 1.8f, 0);
        GameObject newObj = null;

        switch(rand)
        {
            case 0:
                 // It is started by name so that StopSkill can stop it with the same string.
                 StartCoroutine("MeteorStart");
                break;
            case 1:
                if(blizzardObjectSrc != null)
                {
                    AudioManager.Instance.PlaySFX( "arcmage_blizzard" );
                    newObj = Instantiate(blizzardObjectSrc);
                    newObj.transform.position = Vector3.zero;
                    newObj.transform.rotation = Quaternion.identity;
                    newObj.transform.localScale = Vector3.one;
                }
                break;
            default:
                break;
        }
    }

    private IEnumerator MeteorStart()
    {
        // Cleared on each cast so that earlier cells become available again.
        overlapCheck.Clear();

        meteorSpawnPoints = new Vector3[9];

        for (int i = 0; i < 9; i++)
        {
            // Columns come from i % 3 and rows from the integer division i / 3, so x is -1.5, 0 or
            // 1.5 and y is 3, 2 or 1. For example, i = 5 gives (1.5, 2).
            meteorSpawnPoints[i] = new Vector3 ( -1.5f + 1.5f * (i % 3), 3.0f - i / 3, 0 );
        }

        yield return null;

        var wait = new WaitForSeconds(0.3f);
        for (int i = 0; i < 3; i++)
        {
            if (meteorObjectSrc != null)
            {
                GameObject newMeteor = Instantiate(meteorObjectSrc);
                if (newMeteor != null)
                {
                    int randPos = Random.Range(0, 9);

                    // Redraws until an unused cell comes up; three meteors in nine cells always
                    // leave free cells, so the loop ends.
                    while (true)
                    {
                        if (overlapCheck.Contains(randPos))
                        {
                            randPos = Random.Range(0, 9);
                        }
                        else
                        {
                            break;
                        }
                    }

                    overlapCheck.Add(randPos);

                    newMeteor.transform.position = meteorSpawnPoints[randPos];
                    newMeteor.transform.rotation = Quaternion.identity;
                    newMeteor.transform.localScale = Vector3.one;
                }
            }
            yield return wait;
        }
    }

    public override void StopSkill ()
    {
        StopCoroutine( "MeteorStart" );
    }
}
