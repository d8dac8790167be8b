using UnityEngine;

// The mage's fire rocket (SkillFireBall, pool "火球"); the monster loses 6% of its HP (Enemy).
public class FireBall : SkillShotBall
{
    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy"))
        {
            ParticleManager.Instance.ParticlePlay("FireExplosion", transform.position, Quaternion.identity);
        }
        base.OnTriggerEnter2D(col);
    }
}
