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
        GameObject newObj = null;
        Vector3 dir = Vector3.down;

        if (ObjectPoolManager.TryGetNextObject("GolemRock", spawnPos, Quaternion.identity, out newObj))
        {

        }

        AudioManager.Instance.PlaySFX("golem_rock_generate");

        if (newObj)
            GameManager.Instance.AddShootMonsterTooSaChe(newObj);

        yield return new WaitForSeconds(0.35f);

        

        AudioManager.Instance.ThrowSound();

        if (newObj != null)
        {
            GolemRockBall newBall = newObj.GetComponent<GolemRockBall>();

            if (newBall != null)
                newBall.Fire(dir);
        }

        yield return new WaitForSeconds(0.4f);

        enemyGolem.SkillOverReCoolTime();
        enemyGolem.enemy.isReactionHit = true;
    }
}
