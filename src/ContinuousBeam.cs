/*
 * Drives a held beam every physics step. A raycast finds the nearest obstacle, and the beam sprite
 * and end glow are sized to reach it. Damage is applied at most once per DamageInterval, and only
 * after the beam has been on longer than DoDamageDelay. EnableBeam is the external switch, and the
 * animator's Active flag mirrors it.
 */
using Chronos;
using UnityEngine;

public class ContinuousBeam : MonoBehaviour
{
    [Header("Components")]
    public Animator Animator;
    public Damage Damage;
    public LayerMask LayerMask;

    [Header("Timing")]
    public Timeline Timeline;
    [Header("Parameters")]
    public float BeamWidth = 2;
    public float DoDamageDelay = 0.5f;
    public Interval DamageInterval;

    [Header("Graphics")]
    public SpriteRenderer Beam, StartGlow, EndGlow;
    public ParticleSystem StartParticles, EndParticles;
    public LineRenderer Preview;

    public bool EnableBeam;

    private float enabledTimer = 0f;

    private void FixedUpdate()
    {
        Animator.SetBool("Active", EnableBeam);
        // The ray starts 0.125 units ahead of the origin; with no hit, the beam keeps its 100-unit
        // maximum.
        var hit = Physics2D.Raycast(transform.position + transform.forward * 0.125f, transform.forward, 100f, LayerMask);
        float beamDistance = 100f;

        if (EnableBeam)
        {
            enabledTimer += Timeline.fixedDeltaTime;
        }
        else
        {
            enabledTimer = 0f;
        }

        // Particles and damage wait for the warm-up, e.g. 0.5 s of continuous enable, and
        // switching the beam off resets the timer.
        bool startedEffect = EnableBeam && enabledTimer > DoDamageDelay;

        StartParticles.enableEmission = startedEffect;
        EndParticles.enableEmission = startedEffect;

        if (hit.collider != null)
        {
            beamDistance = (Beam.transform.position - (Vector3)hit.point).magnitude;

            var hitArea = hit.collider.GetComponent<HitArea>();

            if (startedEffect && hitArea != null && DamageInterval.Ready)
            {
                Damage.DoDamage(hitArea);
                DamageInterval.Reset();
            }
        }

        Beam.size = new Vector2(beamDistance, BeamWidth);
        EndGlow.transform.position = transform.position + transform.forward * beamDistance;

        if (Preview != null)
        {
            Preview.SetPosition(1, Vector3.forward * beamDistance);
        }
    }
}
