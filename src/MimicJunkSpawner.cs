/*
 * Sprays random junk prefabs in a fan above the spawner for durationTime seconds, then destroys
 * the spawner. A coroutine started from Start runs once per frame. It sweeps the launch angle
 * between 60 and 120 degrees, changing direction every returnDuration seconds. Every intervalTime
 * seconds it spawns one random prefab 0.2 above the spawner and shoots it along the current angle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MimicJunkSpawner : MonoBehaviour
{
    private float returnTotalTime = 0;

    public GameObject[] junkSrc = null;

    private float angle = 60.0f;
    private float minAngle = 60;
    private float maxAngle = 120;

    [SerializeField]
    private float durationTime = 3.0f;
    [SerializeField]
    private float intervalTime = 0.2f;
    
    [SerializeField]
    private float returnDuration = 1.0f;

    private void Start() {
        SpawnStart();
    }

    public void SpawnStart() {
        angle = minAngle;
        StartCoroutine(SpawnCoroutine());
    }

    private IEnumerator SpawnCoroutine() {
        WaitForSeconds wait = new WaitForSeconds(intervalTime);

        float durationTotalTime = 0;
        float totalTime = 0;

        bool isReverse = false;

        while(true) {
             totalTime += Time.deltaTime;
            returnTotalTime += Time.deltaTime;
            durationTotalTime += Time.deltaTime;

            // With returnDuration 1, the first second lerps from 120 down to 60, then the flag
            // flips and the next second lerps from 60 back up to 120. Because of this, the first
            // frame overrides the minAngle set in SpawnStart with a value near 120.
            if(returnTotalTime >= returnDuration) {
                returnTotalTime = 0;
                isReverse = !isReverse;
            }

            if(isReverse) {
                angle = Mathf.Lerp(minAngle, maxAngle, Mathf.Clamp01(returnTotalTime / returnDuration));
            }
            else {
                angle = Mathf.Lerp(maxAngle, minAngle, Mathf.Clamp01(returnTotalTime / returnDuration));
            }
            
            if(totalTime >= intervalTime) {
                totalTime -= intervalTime;

                if(junkSrc != null) {
                    int rand = UnityEngine.Random.Range(0, junkSrc.Length);

                    GameObject newJunk = Instantiate(junkSrc[rand], transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);

                    if(newJunk != null) {
                        ShootObject newShootObject = newJunk.GetComponent<ShootObject>();
                        
                        if(newShootObject != null) {
                            // Converts degrees to radians for the unit direction: 90 gives (0, 1),
                            // straight up; 60 leans toward +x and 120 leans toward −x.
                            float angleInRadians = (Mathf.PI / 180.0f) * angle;
                            Vector3 dir = new Vector3(Mathf.Cos(angleInRadians), Mathf.Sin(angleInRadians), 0.0f);  

                            newShootObject.Shoot(dir, 7, 0.7f);
                        }
                    }
                }
            }

            // The duration is checked after spawning, so the last frame can still launch one piece
            // before the spawner is destroyed.
            if(durationTotalTime >= durationTime) {
                break;
            }

            yield return null;
        }

        Destroy(gameObject);
    }
}
