// The healer's ball: a hit on the monster charges it; a charged ball heals the hero that catches it, whoever he is.
public class HealerBall : Ball
{
    public int healAmount = 5;
    private bool isCharge;

    public override void OnEnable()
    {
        base.OnEnable();
        isCharge = false;
    }

    public override void CollisionOnlyEnemy()
    {
        isCharge = true;
    }

    public override void BallSkillNormal()
    {
        if (isCharge)
        {
            isCharge = false;
            GameManager.Instance.characterBarGroup.HealCheckForHealBall(this);
            AudioManager.Instance.PlaySFX("healball_heal");
        }
    }
}
