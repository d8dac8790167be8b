/*
 * Dash skill: after a realtime delay the character calls Hurt(0.1), leaves its parent slot and
 * dashes over 0.15 s to just below the boss. After a further 0.15 s, Back plays a hit particle,
 * applies GivePercentDamage(damageRatio) to the boss and starts BackCorou. BackCorou waits 0.4 s,
 * then reparents the character and tweens it back to the saved slot. With no boss it skips the
 * dash and goes straight to BackCorou.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SkillBerserker : Skill
{
    private Character myCharacter;
    private Transform prevParent = null;
    [HideInInspector]
    public Transform transform;

    [Range(0.0f, 1.0f)]
    public float damageRatio = 0.2f;

    /// <summary>
    /// Vector3.one means nothing is saved; BackCorou and StopSkill tween back only when the value
    /// differs, then reset it.
    /// </summary>
    private Vector3 prevLocalPos = Vector3.one;

    private void Awake()
    {
        myCharacter = GetComponent<Character>();
        transform = GetComponent<Transform>();
    }

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.BERSERKER, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine(SkillFire());
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);

        prevParent = transform.parent;
        prevLocalPos = transform.localPosition;

        myCharacter.Hurt(0.1f);
        transform.SetParent(null, true);

        if (EnemyManager.Instance.bossEnemy != null)
        {
            transform.DOMove(EnemyManager.Instance.bossEnemy.transform.position + new Vector3(0, -1.1f), 0.15f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                // Invoke finds Back by name, so renaming Back breaks both this call and
                // CancelInvoke in StopSkill.
                Invoke( "Back", 0.15f );
            });
        }
        else
        {
            StartCoroutine(BackCorou());
        }
    }

    private void Back ()
    {
        Debug.Log( "Back() Call!" );

        if (EnemyManager.Instance.bossEnemy != null)
        {
            ParticleManager.Instance.ParticlePlay( "HitBerserker",
                    EnemyManager.Instance.bossEnemy.transform.position,
                    Quaternion.identity, 0.75f);

            EnemyManager.Instance.bossEnemy.enemyHealth.GivePercentDamage( damageRatio );
        }

        StartCoroutine(BackCorou());
    }

    private IEnumerator BackCorou()
    {
        Debug.Log( "BackCorou() Call!" );
        yield return new WaitForSeconds(0.4f);
        
        Debug.Log("prevParent: " + prevParent);
        Debug.Log("prevLocalPos: " + prevLocalPos);

        if (prevParent != null)
        {
            transform.SetParent(prevParent, true);
        }
        if (prevLocalPos != Vector3.one)
        {
            transform.DOLocalMove(prevLocalPos, 0.3f).SetEase(Ease.OutQuart);
            prevLocalPos = Vector3.one;
        }
    }

    /// <summary>
    /// StopAllCoroutines and CancelInvoke cancel any pending return, and the same reparent and
    /// tween then run at once. DOKill first stops a dash that is still moving.
    /// </summary>
    public override void StopSkill()
    {
        StopAllCoroutines();
        CancelInvoke("Back");

        if (prevParent != null)
        {
            transform.SetParent(prevParent, true);
        }

        if (prevLocalPos != Vector3.one)
        {
            transform.DOKill();
            transform.DOLocalMove(prevLocalPos, 0.3f).SetEase(Ease.OutQuart);
            prevLocalPos = Vector3.one;
        }
    }
}
