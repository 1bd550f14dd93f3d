/*
 * Changes a sprite with a flicker: Swap starts a coroutine that alternates the old and new sprites
 * on each fixed step, then leaves the new one.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AltSprite : MonoBehaviour
{
    public Sprite Sprite;

    public void Swap()
    {
        var spriteRenderer = GetComponent<SpriteRenderer>();

        StartCoroutine(Flicker(spriteRenderer, spriteRenderer.sprite, Sprite));
    }

    private IEnumerator Flicker(SpriteRenderer spriteRenderer, Sprite prev, Sprite curr, int count = 20)
    {
        for (int i = 0; i < count; i++)
        {
            yield return new WaitForFixedUpdate();
            // Even steps show the old sprite, and after 20 steps the final assignment settles on
            // the new one.
            spriteRenderer.sprite = (i % 2 == 0 ? prev : curr);
        }

        spriteRenderer.sprite = curr;
    }
}
