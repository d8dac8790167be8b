using UnityEngine;

// A ball that a hero's skill fires: a trigger that flies as fired (Fire(dir, true, false): outside the ball set) and
// ends on the monster or off the screen. The monster's damage from it is Enemy's rule for each kind.
public class SkillShotBall : Ball
{
    void Update()
    {
        if (Mathf.Abs(transform.position.x) > 4f || Mathf.Abs(transform.position.y) > 6f)
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy"))
        {
            // The monster reads this ball in its own trigger message, so the ball goes after both are sent.
            Invoke("InActive", 0f);
        }
    }

    void InActive()
    {
        gameObject.SetActive(false);
    }
}
