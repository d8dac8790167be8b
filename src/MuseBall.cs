using UnityEngine;

// The muse's charge ball: its catch charges the catching hero's skill, its hit on the monster every hero's.
public class MuseBall : Ball
{
    public override void BallSkillNormal()
    {
        GameManager.Instance.characterBarGroup.AddSkillCoolTimeNearCharacter(this);
        ParticleManager.Instance.ParticlePlay("Note", transform.position, Quaternion.identity);
    }

    public override void CollisionOnlyEnemy()
    {
        GameManager.Instance.characterBarGroup.AddSkillCoolTimeAllCharacter();
    }
}
