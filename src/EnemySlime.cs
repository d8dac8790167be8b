/*
 * Slime enemy type. Jump plays the jump animation and tweens the slime 5 units up and then back to
 * where it started. After landing, it waits for the current animation state to finish before
 * crossfading to idle.
 */
#region

using System.Collections;
using DG.Tweening;
using UnityEngine;

#endregion

[RequireComponent(typeof(Enemy))]
public class EnemySlime : EnemyType
{
    public void Jump()
    {
        Vector3 originPosition = this.transform.position;
        enemy.anim.CrossFade("jump", 0.05f);

        // The rise runs from 0.4 s to 1.2 s and the fall from 1.1 s to 1.7 s, so the two position
        // tweens overlap for 0.1 s.
        transform.DOMoveY(transform.position.y + 5f, 0.8f).SetEase(Ease.OutQuad).SetDelay(0.4f);
        transform.DOMove(originPosition, 0.6f).SetEase(Ease.InQuad).SetDelay(1.1f)
            .OnComplete(() =>
            {
                StartCoroutine(JumpAfterIdle());
            });
    }

    private IEnumerator JumpAfterIdle()
    {
        while (true)
        {
            var info = enemy.anim.GetCurrentAnimatorStateInfo(0);

            // A normalizedTime of 1 means the current state has played through once, so idle
            // starts only after the landing clip ends.
            if (info.normalizedTime >= 1f)
            {
                enemy.anim.CrossFade("idle", 0.15f);
                yield break;
            }

            yield return null;
        }
    }
}
