/*
 * A damaging area. Enemies entering its box trigger are added to a set and removed again when they
 * leave. Every 0.4 seconds, Update applies HurtDamagePercent(0.07) to each enemy in the set.
 * OnBoxCollider enables the box and starts the attached AudioSource; OffBoxCollider only disables
 * the box.
 */
using System.Collections.Generic;
using UnityEngine;

public class MageWarriorMagicCollision : MonoBehaviour
{
    private HashSet<Enemy> enemySet = null;

    public BoxCollider2D boxCollider2D = null;

    private AudioSource audioSource = null;

    private float totalTime = 0;

    private float intervalTime = 0.4f;

    private void Awake() {
        if(boxCollider2D == null) {
            boxCollider2D = GetComponent<BoxCollider2D>();
        }

        enemySet = new HashSet<Enemy>();

        audioSource = GetComponent<AudioSource>();
    }

    public void OnBoxCollider() {
        if(boxCollider2D != null) {
            boxCollider2D.enabled = true;
        }

        audioSource.Play();
    }

    public void OffBoxCollider() {
        if(boxCollider2D != null) {
            boxCollider2D.enabled = false;
        }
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

    private void Update() {
        totalTime += Time.deltaTime;

        if(totalTime >= intervalTime) {
            // Subtracting the interval instead of resetting to zero keeps the leftover time: 0.45
            // becomes 0.05, so the ticks stay on a 0.4 s rhythm even when frame times vary. The
            // timer runs whether or not the box is enabled.
            totalTime -= intervalTime;
            foreach (var enemy in enemySet)
            {
                enemy.HurtDamagePercent(0.07f);
            }
        }
    }
}
