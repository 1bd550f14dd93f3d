/*
 * Squash and stretch: x and y scale oscillate around the scale from Awake by fractions Scale.x and
 * Scale.y, a quarter cycle apart. One full cycle takes 2 / Speed seconds.
 */
using Chronos;
using UnityEngine;

public class Wobble : MonoBehaviour, IRecyclable
{
    public Timeline Timeline;
    public float Speed = 1;
    public Vector3 Scale = Vector3.up;

    private Vector3 baseScale;
    private float baseTime;

    private void Awake()
    {
        // The time base is captured once in Awake, so a recycled instance continues its cycle
        // rather than restarting it.
        baseTime = (Timeline == null ? Time.time : Timeline.time);
        baseScale = transform.localScale;
    }

    private void Update()
    {
        var time = (Timeline == null ? Time.time : Timeline.time) - baseTime;
        transform.localScale = new Vector3(baseScale.x * (1 + Mathf.Cos(time * Speed * Mathf.PI) * Scale.x),
                                           baseScale.y * (1 + Mathf.Sin(time * Speed * Mathf.PI) * Scale.y),
                                           baseScale.z);
    }

    /// <summary>
    /// Restores the base scale so a pooled instance goes back to its pool unwobbled.
    /// </summary>
    public void Despawn()
    {
        transform.localScale = baseScale;
    }

    public void Respawn()
    {
    }
}
