/*
 * A monster's shot: a trigger tagged "EnemyAttack". The hero bar (BrickBarCollision) hurts the nearest hero by its
 * damage; the shot ends there or when it leaves the screen. It never joins GameManager's ball set, whose emptying
 * ends the run.
 */
using UnityEngine;

public class EnemyBall : Ball
{
    public override void Fire(Vector3 dir, bool isIgnoreFire = false, bool addBallList = true)
    {
        base.Fire(dir, isIgnoreFire, false);
    }

    void Update()
    {
        if (Mathf.Abs(transform.position.x) > 4f || Mathf.Abs(transform.position.y) > 6f)
        {
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            HitEffect();
            // The bar reads this shot in its own trigger message, so the shot goes after both are sent.
            Invoke("InActive", 0f);
        }
    }

    protected virtual void HitEffect()
    {
    }

    void InActive()
    {
        gameObject.SetActive(false);
    }
}
