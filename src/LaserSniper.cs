/*
 * Drives an enemy that keeps a distance band from its target, shows an aim line, and fires a
 * pooled laser beam. FixedUpdate turns GraphicRoot toward the target or along its velocity. It
 * also shortens PreviewLine to the first hit of a circle cast along the line's forward. AI counts
 * shootCooldown down and, when the target is in range and visible, sets the Animator's "Charge"
 * trigger. DoShoot is public and not called within this class; it spawns the beam, applies recoil
 * and resets the countdown.
 */
using UnityEngine;
using UnityEngine.Assertions;
using Chronos;
using System.Collections;

public class LaserSniper : Enemy {
    public PoolObject LaserBeamPrefab;
    public LineRenderer PreviewLine;
    public LayerMask LaserMask;

    public float MinRange = 3;
    public float MaxRange = 6;
    public float Acceleration = 500;

    public float ShootChargeTime = 1.5f;
    public float ShotInterval = .5f;
    public float ShootCooldown = 1f;
    public float LaserRecoil = 5f;

    public bool RotateToTarget = true;
    public bool Move = true;

    /// <summary>
    /// Running countdown. The public ShootCooldown is the value it is reset to.
    /// </summary>
    private float shootCooldown = 1;

    public override void FixedUpdate() {
        base.FixedUpdate();
        if(Target == null) {
            return;
        }

        if(RotateToTarget) {
            // Aims half a unit above the target's pivot, matching the point AI measures distance
            // to.
            var delta = Target.position + Vector3.up * .5f - transform.position;
            GraphicRoot.rotation = Quaternion.Slerp(GraphicRoot.rotation, MathUtil.Rotation2DFromDirection(delta.normalized), Timeline.fixedDeltaTime * 3);
        } else if(Move) {
            // A normalized velocity has magnitude 0 or about 1, so this just tests that the body
            // is moving.
            if(Rigidbody2D.velocity.normalized.magnitude > .1f) {
                GraphicRoot.rotation = Quaternion.Slerp(GraphicRoot.rotation, MathUtil.Rotation2DFromDirection(Rigidbody2D.velocity.normalized), Timeline.fixedDeltaTime * 15);
            }
        }
        // Casts a 0.25-radius circle up to 30 units against LaserMask. Point 1 of the line is set
        // to the hit distance, or to 30 when nothing is hit.
        var result = Physics2D.CircleCast(PreviewLine.transform.position, .25f, PreviewLine.transform.forward, 30, LaserMask);
        if(result.collider != null) {
            PreviewLine.SetPosition(1, Vector3.forward * result.distance);
        } else {
            PreviewLine.SetPosition(1, Vector3.forward * 30);
        }
    }

    public override IEnumerator AI() {
        yield return base.AI();
        // Set after the fade-in, so the first charge waits a full ShootCooldown of unstunned
        // steps.
        shootCooldown = ShootCooldown;
        while(Health.IsAlive) {
            yield return new WaitForFixedUpdate();
            if(Stun.IsStunned || Target == null) {
                continue;
            }

            var delta = Target.position + Vector3.up * .5f - transform.position;
            var targetDistance = delta.magnitude;
            // delta.magnitude and targetDistance are the same value; both bounds of the band are
            // inclusive.
            if(shootCooldown <= 0 && delta.magnitude >= MinRange && targetDistance <= MaxRange && IsVisible) {
                Animator.SetTrigger("Charge");
                // The countdown restarts at the charge trigger; DoShoot restarts it again when the
                // beam fires.
                shootCooldown = ShootCooldown;
                continue;
            } else if(Move) {
                // Cooldown counts down whether the sniper moves or not.
                shootCooldown -= Timeline.fixedDeltaTime;
                // Approaches when too far or off screen, and otherwise pushes away. With MaxRange
                // 6, a visible target 4 units away makes the sniper back off while it waits for
                // the cooldown.
                var limitedAcceleration = targetDistance > MaxRange || !IsVisible ? Acceleration : -Acceleration;
                Timeline.rigidbody2D.AddForce(delta.normalized * limitedAcceleration * Time.fixedDeltaTime, ForceMode2D.Force);
            } else {
                shootCooldown -= Timeline.fixedDeltaTime;
            }
        }
    }

    public void DoShoot() {
        // Recoil pushes opposite the aim direction.
        Timeline.rigidbody2D.AddForce(-PreviewLine.transform.forward * LaserRecoil, ForceMode2D.Force);
        // The beam spawns one unit ahead along the aim, facing the same way.
        ObjectPoolManager.GetPool(LaserBeamPrefab).Instantiate(transform.position + PreviewLine.transform.forward, Quaternion.LookRotation(PreviewLine.transform.forward), null);
        shootCooldown = ShootCooldown;
    }
}
