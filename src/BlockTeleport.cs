// The teleport brick (the "Block_Teleport" pool's prefab): a Block with a SpriteRenderer child; never breaks by hits, jumps to a free slot of the map when a ball hits it.
using UnityEngine;

public class BlockTeleport : Block
{
    public override void OnCollisionEnter2D(Collision2D col)
    {
        base.OnCollisionEnter2D(col);

        if (!gameObject.activeSelf || col.gameObject.GetComponentInParent<Ball>() == null)
            return;

        BlockManager bm = BlockManager.Instance;
        bm.DisableBlockType(posX, posY);   // its own slot is free to draw, so a full map still has one
        Vector3 pos = bm.GetPositionRandomTile();
        posX = Mathf.RoundToInt((pos.x - bm.startPosX) / bm.WIDTH);
        posY = Mathf.RoundToInt((bm.startPosY - pos.y) / (bm.height * 0.8f));
        bm.EnableBlockType(posX, posY, myBlockType);
        transform.position = pos;

        AudioManager.Instance.PlaySFX("block_tele");
    }
}
