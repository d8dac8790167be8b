/*
 * Ground-pound skill for the golem. It cross-fades to "ready" and turns off hit reactions, plays
 * "pound" after 0.3 s, and 0.35 s later plays the "ShockWave2" particle at spawnLocalPos above its
 * position. SkillOverReCoolTime follows 0.2 s after that.
 */
using System.Collections;
using UnityEngine;

public class GolemShockWave : EnemySkill
{
    EnemyGolem enemyGolem;

    public Vector3 spawnLocalPos = new Vector3(0f, 0.4f, 0f);

    private void Awake()
    {
        enemyGolem = GetComponent<EnemyGolem>();
    }

    public override void Skill()
    {
        if (enemyGolem.enemy.isDie)
            return;

        enemyGolem.enemy.anim.CrossFade("ready", 0.15f);
        enemyGolem.enemy.isReactionHit = false;

        StartCoroutine(SkillCoroutine());
    }

    IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.3f);

        enemyGolem.enemy.anim.Play("pound");

        yield return new WaitForSeconds(0.35f);

        Vector3 spawnPos = transform.position + spawnLocalPos;

        // The particle is rotated 90° about x.
        ParticleManager.Instance.ParticlePlay("ShockWave2", spawnPos, Quaternion.Euler(90f, 0f, 0f), 0.4f);

        yield return new WaitForSeconds(0.2f);

        enemyGolem.SkillOverReCoolTime();
    }

    /// <summary>
    /// Draws the shockwave origin in the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position + spawnLocalPos, 0.06f);
    }
}
