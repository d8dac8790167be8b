/*
 * The hit area a charging monster carries under itself: a trigger circle tagged "EnemyAttack". The hero bar
 * (BrickBarCollision) stuns and strikes the heroes when it meets an attack that is not a shot.
 */
using UnityEngine;

public class EnemyCharge : MonoBehaviour
{
    public float radius = 0.5f;

    public void Reset(float radius)
    {
        this.radius = radius;
        GetComponent<CircleCollider2D>().radius = radius;
    }
}
