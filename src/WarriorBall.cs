using UnityEngine;

// The warrior's ball grows in size and damage each time the warrior catches it, up to one and a half times its size.
public class WarriorBall : Ball
{
    public override void BallSkillNormal()
    {
        if (transform.localScale.x < 1.5f)
        {
            transform.localScale += Vector3.one * 0.1f;
            damage += startDamage * 0.2f;
        }
    }
}
