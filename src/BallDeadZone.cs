using UnityEngine;

// The strip below the hero bar (a trigger): a hero's ball that falls into it is lost and leaves play, which is what
// takes it out of GameManager's ball set.
public class BallDeadZone : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        Ball ball = col.GetComponentInParent<Ball>();
        if (ball != null && !(ball is EnemyBall))
        {
            ball.gameObject.SetActive(false);
        }
    }
}
