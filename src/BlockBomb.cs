/*
 * On disable, bursts ten block-break particles and spawns the explosion prefab, if one is set;
 * collisions make no particles.
 */
using UnityEngine;

public class BlockBomb : Block
{

    public GameObject explosionSrc;

    public override void DisableParticle()
    {
        ParticleManager.Instance.ParticleBurst("blockBreak", 10, this.transform.position, Quaternion.identity, Vector3.one);

        if(explosionSrc)
        {
            // Placed 0.25 above the block and tilted -90 degrees on X.
            Instantiate(explosionSrc, this.transform.position + new Vector3(0, 0.25f, 0), Quaternion.Euler(-90, 0, 0));
        }
    }

    public override void CollisionParticle()
    {

    }
}
