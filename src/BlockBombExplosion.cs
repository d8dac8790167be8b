/*
 * Trigger that breaks each block it touches, then switches its collider off 0.1 seconds after each
 * enable, so only that short window can hit blocks.
 */
using UnityEngine;

/// <summary>
/// 폭튄 후 블럭을 부셔주는 컴포넌트입니다.
/// </summary>
/// 
public class BlockBombExplosion : MonoBehaviour
{
    public Collider2D collider2D;

    void Awake()
    {
        // Falls back to this object's own collider when none is assigned.
        if (collider2D == null)
        {
            collider2D = GetComponent<Collider2D>();
        }
    }

    void OnEnable()
    {
        Invoke("ColliderDisable", 0.1f);
    }

    void ColliderDisable()
    {
        if (collider2D)
        { 
            collider2D.enabled = false;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        Block block = col.GetComponent<Block>();
        if (block != null)
        {
            block.DestroyBlock(false);
        }
    }
}
