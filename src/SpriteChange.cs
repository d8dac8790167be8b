/*
 * Resets the SpriteRenderer to originalSprite whenever the object is enabled and swaps to
 * changeSprite when ChangeSprite is called; a missing renderer or sprite skips the assignment.
 */
using UnityEngine;

public class SpriteChange : MonoBehaviour
{
    public Sprite originalSprite;
    public Sprite changeSprite;

    SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Awake ()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
	}

    void OnEnable()
    {
        if (spriteRenderer && originalSprite)
        {
            spriteRenderer.sprite = originalSprite;
        }
    }

    public void ChangeSprite()
    {
        if (spriteRenderer && changeSprite)
        {
            spriteRenderer.sprite = changeSprite;
        }
    }
}
