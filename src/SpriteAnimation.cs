/*
 * Cycles through Frames at FPS, counted from Start. It uses the Chronos timeline if one is
 * assigned and Unity time otherwise.
 */
using Chronos;
using UnityEngine;


public class SpriteAnimation : MonoBehaviour
{
    public float FPS = 20;
    public Sprite[] Frames;
    public SpriteRenderer SpriteRenderer;
    public Timeline Timeline;

    private float baseTime;

    private void Start()
    {
        baseTime = Timeline == null ? Time.time : Timeline.time;
    }

    private void Update()
    {
        // For example, 1.3 seconds at 20 FPS with 8 frames gives floor(26) % 8 = frame 2.
        int index = Mathf.FloorToInt(((Timeline == null ? Time.time : Timeline.time) - baseTime) * FPS) % Frames.Length;

        SpriteRenderer.sprite = Frames[index];
    }
}
