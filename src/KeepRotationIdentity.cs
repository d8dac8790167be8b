/*
 * Resets this object's world rotation to identity every frame, after all Update calls have run.
 */
using UnityEngine;

public class KeepRotationIdentity : MonoBehaviour
{
    public Transform transform;

    void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void LateUpdate()
    {
        transform.rotation = Quaternion.identity;
    }
}
