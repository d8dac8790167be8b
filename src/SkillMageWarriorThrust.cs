/*
 * Runs the mage warrior's thrust at the boss. After the cut scene and 1.41 s of real time, the
 * hero leaves the bar, turns its physics collider on and dashes to 1.1 units below the boss. About
 * 0.15 s later, Back hurts through the collider and turns it off. After 0.4 s more, ReturnToBar
 * puts the hero back under its old parent and eases it to its old local position. Nothing happens
 * when there is no boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SkillMageWarriorThrust : Skill
{
    private Transform prevParent = null;
    [HideInInspector]
    public Transform transform;

    public MageWarriorPhysicsCollision physicsCollision;

    /// <summary>
    /// Vector3.one means no position is saved, and ReturnToBar skips the tween when it sees it.
    /// </summary>
    private Vector3 prevLocalPos = Vector3.one;

    private void Awake()
    {
        if (physicsCollision == null)
        {
            physicsCollision = GetComponentInChildren<MageWarriorPhysicsCollision>();
        }

        transform = GetComponent<Transform>();
    }

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.MAGEWARRIOR, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);

        if (EnemyManager.Instance.bossEnemy != null)
        {
            prevParent = transform.parent;
            prevLocalPos = transform.localPosition;
            // Keeping the world position lets the dash start where the hero stands, and the moving
            // bar no longer carries the hero.
            transform.SetParent(null, true);

            physicsCollision.OnBoxCollider();
            transform.DOMove(EnemyManager.Instance.bossEnemy.transform.position + new Vector3(0, -1.1f), 0.15f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                // Invoke by name counts scaled time, so Back waits 0.15 s after the 0.15 s dash
                // ends.
                Invoke("Back", 0.15f);
            });
        }
    }

    private void Back()
    {
        physicsCollision.EnemyHurt(0.4f);
        physicsCollision.boxCollider2D.enabled = false;

        StartCoroutine(BackCorou());
    }

    private IEnumerator BackCorou()
    {
        yield return new WaitForSeconds(0.4f);

        ReturnToBar();
    }

    public override void StopSkill()
    {
        physicsCollision.boxCollider2D.enabled = false;

        ReturnToBar();
    }

    // Back into the bar, to the place the hero left.
    private void ReturnToBar()
    {
        if (prevParent != null)
        {
            // True keeps the current world position, so the DOLocalMove below slides the hero back
            // instead of snapping it.
            transform.SetParent(prevParent, true);
            prevParent = null;
        }
        if (prevLocalPos != Vector3.one)
        {
            transform.DOLocalMove(prevLocalPos, 0.3f).SetEase(Ease.OutQuart);
            prevLocalPos = Vector3.one;
        }
    }
}
