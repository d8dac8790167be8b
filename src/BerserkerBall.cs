using UnityEngine;

// The berserker's ball: criticalPercent of its hits on a monster deal damageRatio times the damage (Enemy).
public class BerserkerBall : Ball
{
    public float criticalPercent = 20f;
    public float damageRatio = 2f;

    public void CriticalSuccess()
    {
        ParticleManager.Instance.ParticlePlay("HitBerserker", transform.position, Quaternion.identity);
    }
}
