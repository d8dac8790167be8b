/*
 * Charge skill for the mimic. It aims at characterBarGroup and shows the closed pose, and after
 * 0.8 s it plays the charge sound and animation and attaches a skillSrc hit object. It then runs
 * straight while pausing on stun. Reaching y <= -7 snaps it back to its start, calls
 * SkillOverReCoolTime, returns to idle and removes the hit object. Either way of leaving the loop
 * turns hit reactions back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MimicCharge : EnemySkill
{
    EnemyMimic enemyMimic;
    Vector2 targetDir;

    public float speed = 5f;
    public GameObject skillSrc;

    Vector3 prevPosition = Vector3.zero;

    private void Awake()
    {
        enemyMimic = GetComponent<EnemyMimic>();
    }

    public override void Skill()
    {
        if (enemyMimic.enemy.isDie)
            return;

        enemyMimic.enemy.isReactionHit = false;

        // The Vector2 conversion drops z.
        Vector2 toTarget = GameManager.Instance.characterBarGroup.transform.position - transform.position;
        prevPosition = transform.position;

        targetDir = toTarget.normalized;

        StartCoroutine(MoveToPlayer());

        enemyMimic.enemy.anim.CrossFade("close", 0.15f);
    }

    IEnumerator MoveToPlayer()
    {
        yield return new WaitForSeconds(0.8f);

        AudioManager.Instance.PlaySFX("mimic_charge");

        enemyMimic.enemy.anim.Play("charge");

        GameObject newObj = null;

        if (skillSrc)
        {
            newObj = Instantiate(skillSrc, transform);

            if (newObj)
            {
                EnemyCharge charge = newObj.GetComponent<EnemyCharge>();
                // The code assumes skillSrc has an EnemyCharge.
                charge.radius = 0.5f;
                charge.Reset(0.5f);
            }
        }

        while (true)
        {
            // A stun holds the run with no timeout.
            if(enemyMimic.enemy.isStun)            
            {
                yield return null;
                continue;
            }
            

            // On death the loop exits straight to the final isReactionHit reset.
            if (enemyMimic.enemy.isDie)            
                break;

            // If the layer-0 state is anything other than "charge", the charge animation is
            // restarted each frame.
            AnimatorStateInfo info = enemyMimic.enemy.anim.GetCurrentAnimatorStateInfo(0);

            if (!info.IsName("charge"))
                enemyMimic.enemy.anim.Play("charge");

            transform.Translate(targetDir * speed * Time.deltaTime, Space.World);

            if (transform.position.y <= -7f)
            {
                // Unlike the golem, the mimic returns to its start position instantly.
                transform.position = prevPosition;

                enemyMimic.SkillOverReCoolTime();


                enemyMimic.enemy.anim.CrossFade("idle", 0.15f);

                if (newObj != null)
                    Destroy(newObj);

                break;
            }

            yield return null;
        }

        enemyMimic.enemy.isReactionHit = true;
    }
}
