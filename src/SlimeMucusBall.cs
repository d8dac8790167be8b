using UnityEngine;

// A slime's mucus shot. Its children are the mucus models, one per slime kind (slimeNumber 1 is the first child).
public class SlimeMucusBall : EnemyBall
{
    public void SetMucus(int slimeNumber)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == slimeNumber - 1);
        }
    }

    protected override void HitEffect()
    {
        ParticleManager.Instance.ParticlePlay("SlimeMucusHit", transform.position, Quaternion.identity);
        AudioManager.Instance.PlaySFX("slime_mucus_hit");
    }
}
