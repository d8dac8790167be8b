/*
 * Fan-throw skill for the golem. It turns off hit reactions and cross-fades to "ready". After 0.3
 * s it plays "throw", and 0.15 s later it takes fireCount pooled "GolemRock" objects at its
 * position. After 0.35 s it fires each one along a fan around straight down. A final 0.4 s wait
 * precedes the cooldown call and turns hit reactions back on.
 */
using System.Collections;
using UnityEngine;

public class GolemRadialFire : EnemySkill
{
    EnemyGolem enemyGolem;

    public int fireCount = 3;
    public float intervalAngle = 15f;

    private void Awake()
    {
        enemyGolem = GetComponent<EnemyGolem>();
    }

    public override void Skill()
    {
        if (enemyGolem.enemy.isDie)
            return;

        enemyGolem.enemy.isReactionHit = false;

        enemyGolem.enemy.anim.CrossFade("ready", 0.15f);

        StartCoroutine(SkillCoroutine());
    }

    IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.3f);

        enemyGolem.enemy.anim.Play("throw");

        yield return new WaitForSeconds(0.15f);
        Vector3 spawnPos = transform.position;
        // A slot stays null when the pool gives no rock, and the fire loop skips it.
        GameObject[] newObjs = new GameObject[fireCount];
        Vector3 dir = Vector3.down;

        for (int i = 0; i < fireCount; i++)
        {
            if (ObjectPoolManager.TryGetNextObject("GolemRock", spawnPos, Quaternion.identity, out newObjs[i]))
                GameManager.Instance.AddShootMonsterTooSaChe(newObjs[i]);
        }

        AudioManager.Instance.PlaySFX("golem_rock_generate");

        yield return new WaitForSeconds(0.35f);

        

        AudioManager.Instance.ThrowSound();

        // The rocks spread intervalAngle apart, centred on straight down.
        for (int i = 0; i < fireCount; i++)
        {
            // For example, with fireCount 3 and 15°, i - 1 gives -15°, 0° and +15°. With fireCount
            // 4 the offsets are -1.5, -0.5, 0.5 and 1.5, giving -22.5°, -7.5°, 7.5° and 22.5°.
            GolemRockBall newBall = newObjs[i] != null ? newObjs[i].GetComponent<GolemRockBall>() : null;

            if (newBall != null)
                newBall.Fire(Quaternion.Euler(0f, 0f, intervalAngle * (i - (fireCount - 1) * 0.5f)) * dir);
        }

        yield return new WaitForSeconds(0.4f);

        enemyGolem.SkillOverReCoolTime();
        enemyGolem.enemy.isReactionHit = true;
    }
}
