/*
 * Pins a shadow in place. DontMove records the current world position, and LateUpdate writes it
 * back each frame after other scripts' Update calls, until DoMove releases it.
 */
using UnityEngine;
							
public class EnemyShadow : MonoBehaviour
{
    Transform parent;

    [HideInInspector]
    public Transform transform;
    public bool isDontMove = false;
    Vector3 prevPos;

    void Awake()
    {
       transform = GetComponent<Transform>();
    }

    public void DontMove()
    {
        isDontMove = true;
        prevPos = transform.position;
    }

    public void DoMove()
    {
        isDontMove = false;
    }

    void LateUpdate()
    {
        if (isDontMove)
        {
            transform.position = prevPos;
        }
    }
}
