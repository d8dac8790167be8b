using UnityEngine;

// The mage-warrior's ball flies at the monster (BrickBarCollision); the mage-warrior's catch raises its damage, up to three times.
public class MageWarriorBall : Ball
{
    public override void BallSkillNormal()
    {
        damage = Mathf.Min(damage + startDamage * 0.5f, startDamage * 3f);
    }
}
