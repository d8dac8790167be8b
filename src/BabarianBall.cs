using UnityEngine;

// The barbarian's heavy ball: slow, and strong; the barbarian's catch makes it fast and twice as strong.
public class BabarianBall : Ball
{
    public override void OnEnable()
    {
        base.OnEnable();
        Slow();
    }

    public override void BallSkillNormal()
    {
        if (isSlow)
        {
            UnSlow();
            rigidbody2D.velocity = rigidbody2D.velocity.normalized * moveSpeed;
            damage *= 2f;
        }
    }
}
