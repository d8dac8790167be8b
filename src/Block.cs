/*
 * Handles one breakable block on the board. OnEnable resets a pooled block to its full sprite and
 * plays a bounce-in scale tween. OnCollisionEnter2D counts collisions against maxCollisionCount,
 * stepping the sprite down and shaking until the limit is reached. DestroyBlock then unregisters
 * the block from BlockManager's spawn list and type grid and deactivates it, calling the virtual
 * sound, particle and DisableAction hooks that subclasses override.
 */
using DG.Tweening;
using UnityEngine;

public class Block : MonoBehaviour {
    public BlockType myBlockType;
    public int posX;
    public int posY;
    public int maxCollisionCount = 1;
    public int collisionCount;
    public bool isInvincible;

    [SerializeField]
    protected SpriteRenderer spriteRenderer;

    public Sprite[] sprites;
    private int spriteNum;

    public virtual void Awake() {
        if (spriteRenderer == null) {
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Runs on every reuse from the pool, so the hit count, scale and sprite index are reset here
    /// rather than in Awake.
    /// </summary>
    public virtual void OnEnable() {
        collisionCount = 0;
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.7f).SetEase(Ease.OutBounce);

        if(sprites.Length > 0) {
            // The last sprite is the undamaged look; each hit moves the index toward zero.
            spriteNum = sprites.Length - 1;
            spriteRenderer.sprite = sprites[spriteNum];
        }

        spriteRenderer.transform.localPosition = Vector3.zero;

    }
    public virtual void OnDisable() {
    }

    public virtual void OnCollisionEnter2D(Collision2D col) {
        Ball ball = col.gameObject.GetComponentInParent<Ball>();
        if (ball == null)
            ball = col.gameObject.GetComponent<Ball>();

        // A NecroBall hit skips the count and passes ignoreInvincible, so it removes even
        // invincible blocks.
        if (ball!=null && ball is NecroBall) {
            this.DestroyBlock(true);
        }
        else {
            // -1 marks a block that never breaks from hits; only the invincible sound plays, and
            // BlockTeleport is excluded even from that.
            if(maxCollisionCount == -1) {
                if(! (this is BlockTeleport)) {
                    AudioManager.Instance.PlaySFX("block_invincible_hit");
                }
            }
            else {
                collisionCount++;
                if (collisionCount >= maxCollisionCount) {
                    this.DestroyBlock();
                } else {
                    HitSound();
                    if (sprites.Length > 0) {
                        // Example: a COUNT3 block with three sprites starts at index 2, drops to 0
                        // on its first hit and breaks on its third; a COUNT5 block steps down one
                        // sprite per hit.
                        if (maxCollisionCount == 3)
                            spriteNum -= 2;
                        else if (maxCollisionCount == 5)
                            spriteNum -= 1;
                        spriteNum = Mathf.Max(0, spriteNum);
                        spriteRenderer.sprite = sprites[spriteNum];
                    }

                    CollisionParticle();
                    spriteRenderer.transform.DOShakePosition(0.3f, 0.15f, 30, 90, false, true);
                }
            }
        }
    }

    public virtual void DestroySound() {
        AudioManager.Instance.PlaySFX("block_break");
    }

    public virtual void HitSound() {
        AudioManager.Instance.PlaySFX("block_hit");
    }

    public virtual void DisableParticle() {
        ParticleManager.Instance.ParticleBurst("blockBreak", 10, transform.position, Quaternion.identity, Vector3.one);
    }

    public virtual void CollisionParticle() {
        ParticleManager.Instance.ParticleBurst("blockHit", 6, transform.position, Quaternion.identity, Vector3.one);
    }

    public virtual void DisableAction() {
    }

    /// <summary>
    /// The grid cell is cleared before SetActive(false), and the break sound plays after
    /// deactivation.
    /// </summary>
    public virtual void DestroyBlock(bool ignoreInvincible = false) {
        if (!ignoreInvincible && isInvincible)
            return;

        BlockManager.Instance.RemoveSpawnList(gameObject);
        DisableParticle();
        DisableAction();
        BlockManager.Instance.DisableBlockType(posX, posY);
        gameObject.SetActive(false);

        DestroySound();
    }
}
