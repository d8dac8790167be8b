/*
 * Spins this object around its local Z axis at rotatePerSecAngle degrees per second, from a
 * coroutine that starts on enable and stops on disable.
 */
using UnityEngine;
using System.Collections;

public class RotateLocalZ : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    public float rotatePerSecAngle = 30f; 

    void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void OnEnable()
    {
        StartCoroutine(UpdateCoroutine());
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    IEnumerator UpdateCoroutine()
    {     
        while (true)
        {              
            // Scaling by deltaTime keeps the speed independent of frame rate: at 30 degrees per
            // second, a 0.5 s frame turns 15 degrees.
            transform.Rotate(0, 0, rotatePerSecAngle * Time.deltaTime);                      

            Quaternion rot = transform.rotation;
            if (rot.z > 360f)
            {
                rot.z -= 360f;
            }
            else if (rot.z < -360f)
            {
                rot.z += 360f;
            }
            transform.rotation = rot;            
            yield return null;
        }
    }
}
