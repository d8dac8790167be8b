/*
 * Moves the druid skill upward when enabled; on trigger contact it destroys blocks and hurts
 * enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class DruidFrontSkillAttack : MonoBehaviour
{
    public ParticleSystem psLeft;
    public ParticleSystem psRight;

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Blocks are checked first. For an Enemy-tagged collider, the Enemy script is searched
        // upward through its parents, so it may sit on an ancestor.
        if (col.CompareTag("Block"))
        {
            Block tempBlock = col.GetComponent<Block>();

            if (tempBlock != null)
            {
                tempBlock.DestroyBlock(false);
            }
        }
        else if (col.CompareTag("Enemy"))
        {
            Enemy tempEnemy = col.GetComponentInParent<Enemy>();

            if (tempEnemy)
            {
                tempEnemy.HurtDamagePercent(0.4f);
            }
        }
    }

    private void OnEnable()
    {
        // Tweens world y to 6 over 1.5 seconds each time the object is enabled; x and z are
        // unchanged.
        transform.DOMoveY(6f, 1.5f);
    }

    IEnumerator GoStraight()
    {
        yield return null;
    }
}
