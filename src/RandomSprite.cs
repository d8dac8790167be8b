/*
 * Shows a sprite picked at random from sprites on this object's SpriteRenderer, once in Awake and
 * again on each enable when onEnableRandom is set; an empty array leaves the sprite unchanged.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
    public Sprite[] sprites;
    public bool onEnableRandom = true;

    SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (sprites.Length > 0)
        {
            int ran = Random.Range(0, sprites.Length);
            if (spriteRenderer)
            {
                spriteRenderer.sprite = sprites[ran];
            }
        }

    }

    /// <summary>
    /// On first activation this runs right after Awake, so the sprite chosen in Awake is drawn
    /// again.
    /// </summary>
    void OnEnable()
    {
        if(onEnableRandom)
        {
            if (sprites.Length > 0)
            {
                int ran = Random.Range(0, sprites.Length);
                if (spriteRenderer)
                {
                    spriteRenderer.sprite = sprites[ran];
                }
            }
        }
    }
}
