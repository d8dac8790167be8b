using UnityEngine;

// The elementalist's meteor (SkillElementalMaster places it): it strikes where it lands, the monster there losing 35%
// of its HP (Enemy) and the ground shaking, and is gone half a second later.
public class MeteorBall : Ball
{
    void Start()
    {
        AudioManager.Instance.PlaySFX("arcmage_meteor");
        ParticleManager.Instance.ParticlePlay("FireExplosion", transform.position, Quaternion.identity);
        GameManager.Instance.ShakePositionCamera(0.3f, 0.2f);
        Destroy(gameObject, 0.5f);
    }
}
