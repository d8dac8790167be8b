/*
 * Vanishing attack: after a realtime delay a smoke burst plays, the sprite hides 0.2 s later, and
 * a copy of druidAttackSrc spawns at the character. Each frame the coroutine checks whether that
 * copy has climbed above y 5.5. Once it has, the copy is destroyed, the sprite is shown again, and
 * the character tweens back into place from (0, -7, 0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class SkillDruid : Skill
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    public GameObject druidAttackSrc;
    [HideInInspector]
    public Transform transform;

    /// <summary>
    /// True from the end of the delay until the return starts, so StopSkill runs the same restore
    /// only when a cast is in progress.
    /// </summary>
    private bool isUsedSkill = false;

    private void Awake()
    {
        if(spriteRenderer == null)
        {
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }

        transform = GetComponent<Transform>();
    }

    public override void Fire()
    {
        // In addition to the usual cut scene and UI calls, this also hides the swipe-to-use
        // prompt.
        UIManager.Instance.OffSwipeToUseSkill();
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.DRUID, 1);

        UIManager.Instance.OffSkillUIGroup();
        StartCoroutine( SkillFire() );
    }

    public override IEnumerator SkillFire()
    {
        yield return new WaitForSecondsRealtime(1.41f);
        isUsedSkill = true;
        StartCoroutine(SkillCoroutine());
    }

    private IEnumerator SkillCoroutine()
    {
        ParticleManager.Instance.ParticleBurst( "Smoke", 30,
            transform.position + new Vector3( 0.0f, 0.45f, 0 ), Quaternion.identity, 1.0f, transform );
        yield return new WaitForSeconds(0.2f);

        if (spriteRenderer)
        {
            spriteRenderer.enabled = false;
        }

        if (druidAttackSrc)
        {
            GameObject newObj = Instantiate(druidAttackSrc, transform.position, Quaternion.identity);
            if (newObj != null)
            {
                Transform objTrans = newObj.transform;
                   
                // If the spawned copy never rises past 5.5, the loop keeps waiting and the sprite
                // stays hidden.
                while (true)
                {
                    if (objTrans.position.y > 5.5f)
                    {
                        Destroy(newObj);
                        break;
                    }
                    yield return null;
                }
            }         
        }

        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = true;
        }

        // The local position is read before the world move, because setting position changes
        // localPosition; the 2 s tween then brings the character back to where it stood.
        Vector3 nowLocalPos = transform.localPosition;
        transform.position = new Vector3(0.0f, -7.0f, 0.0f);
        transform.DOLocalMove(nowLocalPos, 2f).SetEase(Ease.OutQuart);
        isUsedSkill = false;
    }

    public override void StopSkill()
    {
        if (isUsedSkill)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.enabled = true;
            }

            Vector3 nowLocalPos = transform.localPosition;
            transform.position = new Vector3(0.0f, -7.0f, 0.0f);
            transform.DOLocalMove(nowLocalPos, 2f).SetEase(Ease.OutQuart);
            isUsedSkill = false;
        }
    }
}
