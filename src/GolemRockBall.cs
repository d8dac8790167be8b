/*
 * The golem's thrown rock: on striking the hero bar it plays a rock-hit burst and sound.
 */
using UnityEngine;

// The golem's thrown rock.
public class GolemRockBall : EnemyBall
{
    protected override void HitEffect()
    {
        ParticleManager.Instance.ParticlePlay("RockHit", transform.position, Quaternion.identity);
        AudioManager.Instance.PlaySFX("golem_rock_hit");
    }
}
