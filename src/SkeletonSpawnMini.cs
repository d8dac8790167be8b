/*
 * Skeleton summoning skill. After 0.23 s it plays a sound, spawns a mini skeleton at a random
 * point in a box, and tracks the new Enemy; 0.4 s later it ends the cooldown. Minis take
 * themselves off the list when disabled. When this skill is disabled, it calls Die on each mini
 * still tracked.
 */
#region System

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class SkeletonSpawnMini : EnemySkill
{
    public string typeName;
    private EnemyType enemyType;
    public GameObject skeletonMiniSrc;
    /// <summary>
    /// Corners of the spawn box in world coordinates. The x range is -1.9 to 1.9.
    /// </summary>
    [SerializeField] private Vector3 minWidthHeight = new Vector3(-1.9f, -0.4f, 0f);
    [SerializeField] private Vector3 maxWidthHeight = new Vector3(1.9f, -1f, 0f);

    private List<Enemy> spawnEnemy = new List<Enemy>();

    private void Awake()
    {
        enemyType = GetComponent<EnemyType>();
    }

    public override void Skill()
    {
        if (enemyType.enemy.isDie)
        {
            return;
        }

        enemyType.enemy.anim.CrossFade("summon", 0.15f);
        StartCoroutine(SkillCoroutine());
    }

    private IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.23f);
        AudioManager.Instance.PlaySFX("skull_spawn");
        GameObject newObj = null;

        Vector3 randPos = new Vector3(Random.Range(minWidthHeight.x, maxWidthHeight.x), Random.Range(minWidthHeight.y, maxWidthHeight.y), 0);
        if (skeletonMiniSrc)
        {
            // No parent is given, so randPos is a world position, not relative to the skeleton.
            newObj = Instantiate(skeletonMiniSrc, randPos, Quaternion.identity);
        }

        if (newObj != null)
        {
            Enemy newEnemy = newObj.GetComponent<Enemy>();
            if (newEnemy)
            {
                // Only spawns that have an Enemy are tracked, so only they are killed in
                // OnDisable.
                spawnEnemy.Add(newEnemy);
            }
        }

        yield return new WaitForSeconds(0.4f);

        enemyType.SkillOverReCoolTime();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.black;
        Vector3 domainSize = maxWidthHeight - minWidthHeight;
        // The box center is min plus half the size. For example, x from -1.9 to 1.9 gives center 0
        // and width 3.8.
        Gizmos.DrawWireCube(domainSize / 2 + minWidthHeight, domainSize);
    }

    public void RemoveEnemyMini(Enemy enemy)
    {
        if (spawnEnemy.Contains(enemy))
        {
            spawnEnemy.Remove(enemy);
        }
    }

    private void OnDisable()
    {
        if (spawnEnemy.Count > 0)
        {
            foreach (Enemy item in spawnEnemy)
            {
                item.Die();
            }
        }

        // Clearing drops the references so the next enable starts with an empty list.
        spawnEnemy.Clear();
    }
}
