/*
 * A falling shock projectile that moves down the screen and stuns the player's character bar group
 * for 0.5 seconds on contact, with a hit particle 1 unit above the player and a sound. Hits are
 * handled both for particle collisions and for 2D trigger contacts, but only a trigger hit
 * deactivates the object. OnEnable starts a loop of random shock sounds that ends once a hit sets
 * isShock.
 */
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
    /// <summary>
    /// Set by either hit handler and cleared in OnEnable, so each activation plays its sound loop
    /// again.
    /// </summary>
    private bool isShock = false;

    public float speed = -3.5f;

    private void OnParticleCollision(GameObject obj) {
        Debug.Log("1");
        Debug.Log("playertag: " + obj.tag);
        if(obj.CompareTag("Player")) {
            Debug.Log("2");
            CharacterBarGroup bar = obj.GetComponentInParent<CharacterBarGroup>();

            if(bar != null) {
                bar.Stun(0.5f);
            }

            ParticleManager.Instance.ParticlePlay("ShockHit", obj.transform.position + new Vector3(0, 1.0f, 0), Quaternion.identity);

            // sound 
            AudioManager.Instance.PlaySFX("golem_shock_hit");
            isShock = true;
            Debug.Log("3");
        }
        Debug.Log("4");
    }

    private void OnTriggerEnter2D(Collider2D col) {
        Debug.Log("trigger");
        if(col.CompareTag("Player")) {
            Debug.Log("2");
            CharacterBarGroup bar = col.GetComponentInParent<CharacterBarGroup>();

            if(bar != null) {
                bar.Stun(0.5f);
            }

            ParticleManager.Instance.ParticlePlay("ShockHit", col.transform.position + new Vector3(0, 1.0f, 0), Quaternion.identity);

            // sound 
            AudioManager.Instance.PlaySFX("golem_shock_hit");
            isShock = true;
            Debug.Log("3");
            gameObject.SetActive(false);
        }
    }

    private void Update() {
        // Moves along y at speed units per second; the default of −3.5 makes it fall.
        transform.position += new Vector3(0, speed * Time.deltaTime, 0);
    }

    private void OnEnable() {
        StartCoroutine(ShockSound());

        // The coroutine yields on its first line, so clearing the flag just after starting it
        // still takes effect before the first check.
        isShock = false;
    }

    private IEnumerator ShockSound() {
        yield return null;

        WaitForSeconds wait = new WaitForSeconds(0.1f);

        while(true) {
            // The integer Range gives 0 to 3, one for each named sound.
            int rand = Random.Range(0, 4);

            switch(rand)
            {
                case 0:
                    AudioManager.Instance.PlaySFX("golem_shock_01");
                    break;
                case 1:
                    AudioManager.Instance.PlaySFX("golem_shock_02");
                    break;
                case 2:
                    AudioManager.Instance.PlaySFX("golem_shock_03");
                    break;
                case 3:
                    AudioManager.Instance.PlaySFX("golem_shock_04");
                    break;
                default:
                    break;
            }

            yield return wait;

            // Checked after each 0.1 s wait, so the loop ends within one wait of a hit without
            // playing another sound.
            if(isShock) {
                yield break;
            }
        }
    }
}
