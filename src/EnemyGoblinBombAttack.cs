/*
 * Uses Start as a coroutine to play a fire explosion particle and a sound where the object
 * appears, then destroys the object 0.2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGoblinBombAttack : MonoBehaviour
{
    private IEnumerator Start() {
        ParticleManager.Instance.ParticlePlay("FireExplosion", transform.position, Quaternion.identity, 0.65f);

        AudioManager.Instance.PlaySFX("goblin_rocket_explosion");

        yield return new WaitForSeconds(0.2f);

        Destroy(gameObject);
    }
}
