/*
 * Makes a sprite's alpha pulse on a sine wave driven by a Chronos timeline, with each instance
 * given a random phase and extra speed at Start.
 */
using Chronos;
using UnityEngine;

public class AlphaWave : MonoBehaviour
{
    public float Speed = 2;
    public float Phase = 0;
    public float Depth = 0.3f;

    public Timeline Timeline;

    private SpriteRenderer spriteRenderer;
    private Color baseColor;

    private void Start()
    {
        Phase = Random.value;
        Speed += Random.value;
        spriteRenderer = GetComponent<SpriteRenderer>();
        baseColor = spriteRenderer.color;
    }

    private void FixedUpdate()
    {
        var col = baseColor;
        // The factor ranges over 1 ± Depth, e.g. 0.7 to 1.3 for Depth 0.3.
        col.a = col.a * (1f + Mathf.Sin(Timeline.time * Speed + Phase) * Depth);
        spriteRenderer.color = col;
    }
}
