/*
 * Drives an enemy that keeps within a range band of its target and fires bursts of aimed
 * projectiles. Each physics step AI skips when stunned or without a target. If the target is
 * between MinRange and MaxRange and visible, the bat charges, fires ShotCount shots re-aimed each
 * time, and then waits ShootCooldown. Otherwise it pushes toward the target when too far or off
 * screen and away from it when too close. FixedUpdate can point GraphicRoot's right axis at the
 * target.
 */
using System.Collections;
using UnityEngine;

public class ShootBat : Enemy {
    public float MinRange = 3;
    public float MaxRange = 6;
    public float Acceleration = 500;
    public bool RotateToTarget = false;

    public ProjectilePoolObject ProjectilePrefab;
    public int ShotCount = 3;
    public float ShootCharge = .5f;
    public float ShotInterval = .5f;
    public float ShootCooldown = 1f;
    public float ProjectileForce = 1000;

    public AudioClip ChargeClip;
    public AudioClip ShootClip;

    public override void FixedUpdate() {
        base.FixedUpdate();
        if(RotateToTarget && Target != null) {
            var delta = Target.transform.position - transform.position;
            // z is zeroed so the aim stays in the 2D plane.
            delta.z = 0;
            GraphicRoot.right = delta.normalized;
        }
    }

    public override IEnumerator AI() {
        yield return base.AI();
        var projectileOP = ObjectPoolManager.GetPool(ProjectilePrefab);
        while(Health.IsAlive) {
            yield return new WaitForFixedUpdate();
            if(Stun.IsStunned || Target == null) {
                continue;
            }

            var delta = Target.position - transform.position;
            var targetDistance = delta.magnitude;
            // A target closer than MinRange falls through to the else branch, which pushes the bat
            // away.
            if(delta.magnitude >= MinRange && targetDistance <= MaxRange && IsVisible) {
                if(ChargeClip != null) {
                    SoundManager.PlayAtPosition(transform.position, ChargeClip);
                }
                Animator.SetTrigger("Charge");
                // ShootCharge is the delay between the charge trigger and the first shot.
                yield return Timeline.WaitForSeconds(ShootCharge);
                for(int i = 0; i < ShotCount; i++) {
                    // A stun during the burst is waited out before the next shot, and then the
                    // burst continues.
                    if(Stun.IsStunned) {
                        yield return Timeline.WaitForSeconds(Stun.TimeLeft);
                    }
                    FlashSprite.DoFlash();
                    Animator.SetTrigger("Shoot");
                    SoundManager.PlayAtPosition(transform.position, ShootClip);
                    // The flash, trigger and sound come before this check, so the final cue can
                    // play without a projectile if the target is gone.
                    if(Target == null) {
                        break;
                    }
                    // Re-aims one unit above the target for every shot and spawns the projectile
                    // one unit out from the body.
                    delta = Target.position + Vector3.up - transform.position;
                    var projectile = projectileOP.Instantiate(transform.position + delta.normalized,
                        Quaternion.LookRotation(delta.normalized), null)
                        as ProjectilePoolObject;

                    projectile.Rigidbody2D.AddForce(delta.normalized * ProjectileForce);
                    yield return Timeline.WaitForSeconds(ShotInterval);
                }
                // The loop blocks for the whole cooldown, so the bat does not move between bursts.
                yield return Timeline.WaitForSeconds(ShootCooldown);
            } else {
                // With MinRange 3 and MaxRange 6, a target 8 units away pulls the bat in, and a
                // visible target 2 units away pushes it back.
                var limitedAcceleration = targetDistance > MaxRange || !IsVisible ? Acceleration : -Acceleration;
                Timeline.rigidbody2D.AddForce(delta.normalized * limitedAcceleration * Time.fixedDeltaTime, ForceMode2D.Force);
            }
        }
    }
}
