/*
 * Shield skill for the mimic. It sets isInvincible, cross-fades to "close_2" and shows a pulsing
 * shield icon. After durationTime seconds it goes back to idle, clears the flag, calls
 * SkillOverReCoolTime, stops the icon tweens and hides the icon.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class MimicInvincible : EnemySkill
{
    EnemyMimic enemyMimic;
    Vector2 targetDir;
    public Transform shieldIcon;

    Vector3 prevPosition = Vector3.zero;

    public float durationTime = 3f;

    private void Awake()
    {
        enemyMimic = GetComponent<EnemyMimic>();
        // The icon starts hidden until the skill runs.
        if (shieldIcon)
            shieldIcon.gameObject.SetActive(false);
    }

    public override void Skill()
    {
        if (enemyMimic.enemy.isDie)
            return;

        enemyMimic.enemy.isInvincible = true;

        enemyMimic.enemy.anim.CrossFade("close_2", 0.1f);

        StartCoroutine(SkillCoroutine());

        AudioManager.Instance.PlaySFX("mimic_invincible");
    }

    void ShieldBounce()
    {
        if (shieldIcon)
        {
            // Scales up to 1.1 over 0.6 s, then back to 1 over 0.6 s, and restarts on completion.
            // This gives a 1.2 s loop that continues until DOKill.
            shieldIcon.DOScale(1.1f, 0.6f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                shieldIcon.DOScale(1f, 0.6f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    ShieldBounce();
                });
            });
        }
    }

    IEnumerator SkillCoroutine()
    {
        if (shieldIcon)
            shieldIcon.gameObject.SetActive(true);

        ShieldBounce();

        yield return new WaitForSeconds(durationTime);

        enemyMimic.enemy.anim.CrossFade("idle", 0.1f);

        enemyMimic.enemy.isInvincible = false;

        enemyMimic.SkillOverReCoolTime();

        if (shieldIcon)
        {
            // Killing the tweens also drops their OnComplete callbacks, so the loop can't restart
            // on the hidden icon.
            shieldIcon.DOKill();

            shieldIcon.gameObject.SetActive(false);
        }
    }
}
