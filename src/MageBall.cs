using UnityEngine;

// The mage's fire ball: every hit splashes, explosionSrc breaking the bricks around it.
public class MageBall : Ball
{
    public GameObject explosionSrc;

    public override void CollisionBlockAction()
    {
        ParticleManager.Instance.ParticlePlay("explosion", transform.position, Quaternion.identity);
        AudioManager.Instance.PlaySFX("ball_explosion");

        if (explosionSrc != null)
        {
            Destroy(Instantiate(explosionSrc, transform.position, Quaternion.identity), 0.5f);
        }
    }
}
