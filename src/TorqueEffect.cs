/*
 * Rotational kick that decays. AddTorque adds angular speed in degrees per second about z.
 * FixedUpdate damps it exponentially and, once it is below StraightenThreshold, slerps back toward
 * the rotation captured in Awake.
 */
using UnityEngine;
using Chronos;

public class TorqueEffect : MonoBehaviour
{
    public Timeline Timeline;
    public float Damp = 4.0f;
    public float StraightenThreshold = 10.0f;
    public float StraightenSmooth = 10.0f;

    private float torque;
    private Quaternion baseRotation;

    private void Awake()
    {
        baseRotation = transform.rotation;
        torque = 0;
    }

    private void FixedUpdate()
    {
        // Exponential decay: with Damp 4 and a 0.02-second step, 8 percent of the torque is lost
        // each step.
        torque -= torque * Damp * Timeline.fixedDeltaTime;

        transform.rotation *= Quaternion.Euler(0, 0, torque * Timeline.fixedDeltaTime);

        if (Mathf.Abs(torque) < StraightenThreshold)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, baseRotation, Timeline.fixedDeltaTime * StraightenSmooth);
        }
    }

    /// <summary>
    /// Snaps straight at once, with no easing.
    /// </summary>
    public void Clear()
    {
        torque = 0;
        transform.rotation = baseRotation;
    }

    public void AddTorque(float torque)
    {
        this.torque += torque;
    }
}
