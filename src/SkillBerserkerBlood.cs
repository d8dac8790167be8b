/*
 * Self-heal skill: after a realtime delay it plays a sound and bursts 15 blood particles, parented
 * to the character, 0.42 units above it. It then heals the character with Heal(0.4).
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class SkillBerserkerBlood : Skill
{
    private Character myCharacter;

    private void Awake()
    {
        myCharacter = GetComponent<Character>();
    }

    public override void Fire ()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.BERSERKER, 1);
        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine( SkillFire() );
    }

    public override IEnumerator SkillFire ()
    {
        yield return new WaitForSecondsRealtime(1.41f);
        AudioManager.Instance.PlaySFX( "berserker_skill2" );
        ParticleManager.Instance.ParticleBurst( "BerserkerBlood", 15,
            transform.position + new Vector3( 0.0f, 0.42f, 0 ), Quaternion.identity, 1.0f, transform);

        if(myCharacter)
        {
           myCharacter.Heal( 0.4f );
        }
               
    }

    /// <summary>
    /// Nothing is cancelled here, so a heal already waiting in SkillFire still lands.
    /// </summary>
    public override void StopSkill()
    {
        
    }
}
