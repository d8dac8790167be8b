using UnityEngine;

// The elementalist's time ball: the monster it hits freezes for stunTime (Enemy).
public class ElementalBall : Ball
{
    public float stunTime = 1f;

    public override void CollisionOnlyEnemy()
    {
        ParticleManager.Instance.ParticlePlay("iceExplosion", transform.position, Quaternion.identity);
    }
}
