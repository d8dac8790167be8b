/*
 * Skeleton charge skill. It aims at the character bar group and, after 0.5 s, attaches an
 * EnemyCharge object. It then moves along that fixed direction only during the middle of each
 * animation loop, until it dies or drops to y -7. Afterwards it reappears above its starting x at
 * y 5 and steps down to its starting height. It then restores hit reactions and idles, and 0.7 s
 * later ends the cooldown and destroys the charge object. Hit reactions stay off for the whole
 * charge.
 */
#region System

using System.Collections;
using DG.Tweening;
using UnityEngine;

#endregion

public class SkeletonCharge : EnemySkill
{
    private EnemyType enemyType;
    public GameObject skillSrc;
    private Vector2 targetDir;
    public float speed = 2f;
    private Vector3 prevPosition = Vector3.zero;

    private void Awake()
    {
        enemyType = GetComponent<EnemyType>();
    }

    public override void Skill()
    {
        if (enemyType.enemy.isDie) return;
        enemyType.enemy.isReactionHit = false;
        enemyType.enemy.anim.CrossFade("charge", 0.15f);
        // The Vector3 difference is assigned to a Vector2, which drops z and keeps the charge in
        // the XY plane.
        Vector2 pos = GameManager.Instance.characterBarGroup.transform.position - transform.position;
        prevPosition = transform.position;
        targetDir = pos.normalized;
        StartCoroutine(MoveToPlayer());
    }

    private IEnumerator MoveToPlayer()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject newObj = null;
        if (skillSrc)
        {
            newObj = Instantiate(skillSrc, transform);
            if (newObj)
            {
                EnemyCharge charge = newObj.GetComponent<EnemyCharge>();
                charge.radius = 0.5f;
                charge.Reset(0.5f);
            }
        }
        bool jumpSound = false;
        while (true)
        {
            if (enemyType.enemy.isStun)
            {
                yield return null;
                continue;
            }
            if (enemyType.enemy.isDie)
            {
                break;
            }

            var info = enemyType.enemy.anim.GetCurrentAnimatorStateInfo(0);
            // Movement only happens while the clip's loop fraction is between 0.18 and 0.74. For
            // example, normalizedTime 2.3 gives 0.3 and moves. The jump sound plays once per
            // window and is re-armed outside it.
            if (info.normalizedTime % 1f >= 0.18f && info.normalizedTime % 1f <= 0.74f)
            {
                transform.Translate(targetDir * speed * Time.deltaTime);
                if (!jumpSound)
                {
                    AudioManager.Instance.PlaySFX("skull_jump");
                    jumpSound = true;
                }
            }
            else
            {
                jumpSound = false;
            }

            // Only death or reaching y -7 ends this loop; a stun merely pauses it.
            if (transform.position.y <= -7f)
            {
                break;
            }

            // Keeps isEnemyStop on for every frame of the charge.
            if (!enemyType.enemy.isEnemyStop)
            {
                enemyType.enemy.isEnemyStop = true;
            }
            yield return null;
        }

        // Reached even after a death break: the skeleton is placed at y 5 above its starting x and
        // descends from there.
        Vector3 newPos = prevPosition;
        newPos.y = 5;
        transform.position = newPos;

        while (true)
        {
            var info = enemyType.enemy.anim.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime % 1f >= 0.18f && info.normalizedTime % 1f <= 0.74f)
            {
                transform.Translate(Vector3.down * speed * Time.deltaTime);
            }

            // The descent uses the same animation window. For example, with speed 2 and a start at
            // y 1, it covers 4 units during moving frames.
            if (transform.position.y <= prevPosition.y)
            {
                break;
            }

            yield return null;
        }
        enemyType.enemy.isReactionHit = true;
        enemyType.enemy.anim.CrossFade("idle", 0.2f);

        yield return new WaitForSeconds(0.7f);
        enemyType.SkillOverReCoolTime();
        if (newObj != null) Destroy(newObj);
    }
}
