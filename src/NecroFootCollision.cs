/*
 * Destroys the Block found above any collider tagged Block that touches this trigger, calling
 * DestroyBlock with false.
 */
using UnityEngine;

public class NecroFootCollision : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col) 
    {
        if(col.CompareTag("Block")) {
            Block block = col.GetComponentInParent<Block>();

            if(block) {
                block.DestroyBlock(false);
            }
        }
    }
}
