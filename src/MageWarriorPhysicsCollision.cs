/*
 * Collects the enemies inside a melee box trigger so that a caller can damage all of them at once.
 * OnBoxCollider clears the set, enables the box and plays the melee sound. Enemies are then added
 * when they enter the trigger and dropped when they leave. EnemyHurt applies the given percent
 * damage to each enemy and shows a hit particle 0.45 above it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MageWarriorPhysicsCollision : MonoBehaviour
{
    private HashSet<Enemy> enemySet = null;

    public BoxCollider2D boxCollider2D = null;

    private void Awake() {
        if(boxCollider2D == null) {
            boxCollider2D = GetComponent<BoxCollider2D>();
        }

        enemySet = new HashSet<Enemy>();
    }

    public void OnBoxCollider() {
        // Clearing first means each activation starts from an empty set and only counts enemies
        // that report entering after it.
        enemySet.Clear();
        if(boxCollider2D != null) {
            boxCollider2D.enabled = true;
        }

        // sound
        AudioManager.Instance.PlaySFX("mageknight_melee");
    }

    private void OnTriggerEnter2D(Collider2D other) 
    {
        if(other.CompareTag("Enemy")) {
            Enemy enemy = other.GetComponentInParent<Enemy>();

            if(enemy && !enemySet.Contains(enemy)) {
                enemySet.Add(enemy);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other) 
    {
        if(other.CompareTag("Enemy")) {
            Enemy enemy = other.GetComponentInParent<Enemy>();

            if(enemy && enemySet.Contains(enemy)) {
                enemySet.Remove(enemy);
            }
        }
    }

    public void EnemyHurt(float damage) {
        foreach (var enemy in enemySet)
        {
            enemy.HurtDamagePercent(damage);
            ParticleManager.Instance.ParticlePlay("HitBerserker",
            enemy.transform.position + new Vector3(0, 0.45f, 0), Quaternion.identity, 1.0f);
        }
    }
}
