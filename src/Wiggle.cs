/*
 * Oscillates localPosition around its starting point along Scale with a sine wave. The phase adds
 * the current position weighted by TimeOffsetScale, so objects placed apart move out of step.
 */
using UnityEngine;
using Chronos;

public class Wiggle : MonoBehaviour
{
    public Timeline Timeline;
    public Vector3 Scale = Vector3.down;
    public float TimeScale = 3;
    public Vector3 TimeOffsetScale = Vector3.right;

    private Vector3 basePosition;

    private void Start()
    {
        basePosition = transform.localPosition;
    }

    private void FixedUpdate()
    {
        var offset = Timeline.time * TimeScale + transform.localPosition.x * TimeOffsetScale.x + transform.localPosition.y * TimeOffsetScale.y + transform.localPosition.z * TimeOffsetScale.z;

        transform.localPosition = basePosition + Scale * Mathf.Sin(offset);
    }
}
