/*
 * Slime summoning skill. After 0.23 s it spawns a mini slime at a random point inside the box set
 * by two serialized corners and tracks its Enemy; 0.25 s later it ends the slime's cooldown. Minis
 * take themselves off the list when disabled. Disabling this skill calls Die on each mini still
 * tracked and clears the list.
 */
#region System

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class SlimeSpawnMini : EnemySkill
{
    public string slimeName;
    private EnemySlime enemySlime;

    /// <summary>
    /// Corners of the spawn box in world coordinates, set in the inspector.
    /// </summary>
    [SerializeField] private Vector3 minWidthHeight;
    [SerializeField] private Vector3 maxWidthHeight;
    public GameObject slimeMini;

    private List<Enemy> spawnEnemy = new List<Enemy>();

    private void Awake()
    {
        enemySlime = GetComponent<EnemySlime>();
    }

    public override void Skill()
    {
        if (enemySlime.enemy.isDie)
        {
            return;
        }

        enemySlime.enemy.anim.CrossFade("atk_2", 0.15f);
        StartCoroutine(SkillCoroutine());
    }

    private IEnumerator SkillCoroutine()
    {
        yield return new WaitForSeconds(0.23f);
        GameObject newObj = null;

        // Picks x and y independently between the corners' values; z is always 0.
        Vector3 randPos = new Vector3(Random.Range(minWidthHeight.x, maxWidthHeight.x), Random.Range(minWidthHeight.y, maxWidthHeight.y), 0);
        if (slimeMini)
        {
            newObj = Instantiate(slimeMini, randPos, Quaternion.identity);
        }

        if (newObj != null)
        {
            Enemy newEnemy = newObj.GetComponent<Enemy>();
            if (newEnemy)
            {
                // Only spawns that have an Enemy are tracked and later killed in OnDisable.
                spawnEnemy.Add(newEnemy);
            }
        }

        yield return new WaitForSeconds(0.25f);

        enemySlime.SkillOverReCoolTime();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.black;
        Vector3 domainSize = maxWidthHeight - minWidthHeight;
        // The wire box is centered at min plus half the size, matching the range used in
        // SkillCoroutine.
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
        if (spawnEnemy != null)
        {
            if (spawnEnemy.Count > 0)
            {
                foreach (Enemy item in spawnEnemy)
                {
                    item.Die();
                }
            }

            // Clearing drops the references so a later enable starts with an empty list.
            spawnEnemy.Clear();
        }
    }
}
