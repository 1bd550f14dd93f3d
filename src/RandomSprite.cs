/*
 * At Start, shows one uniformly chosen sprite from Sprites on the given SpriteRenderer, or on this
 * object's own renderer when none is set.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
    public Sprite[] Sprites;
    public SpriteRenderer SpriteRenderer;

    private void Start()
    {
        // An empty array leaves the current sprite untouched.
        if (Sprites.Length == 0)
        {
            return;
        }

        if (SpriteRenderer == null)
        {
            SpriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (SpriteRenderer != null)
        {
            SpriteRenderer.sprite = Sprites[Random.Range(0, Sprites.Length)];
        }
    }
}
