/*
 * Drives an enemy that hovers PlayerDistance above the player and fires a ContinuousBeam when
 * lined up. AI switches the beam off and resets the cooldown, then hands control to Follow. Follow
 * pushes toward the hover point every physics step and runs Beam when three conditions hold: the
 * cooldown is ready, the hover point is above the beam origin, and the enemy is horizontally
 * within BeamStartDistance of it. Beam keeps the beam on for about BeamDuration and then resets
 * the cooldown. Despawn turns the beam off before the base despawn.
 */
using UnityEngine;
using System.Collections;

public class DownShooter : Enemy {
    public float AccelerationFollow = 2500;
    public float AccelerationShooting = 500;
    public float PlayerDistance = 6;
    public float BeamStartDistance = 4;
    public float BeamDuration = 2;
    public Interval ShootCooldown;
    public Interval ShootDamageInterval;
    public ContinuousBeam ContinuousBeam;

    public override IEnumerator AI() {
        yield return base.AI();

        ContinuousBeam.EnableBeam = false;
        ShootCooldown.Reset();

        yield return Follow();
    }

    void MoveTowardsTarget(Vector3 target, float acceleration) {
        var delta = target - transform.position;
        // delta is normalized, so the push has the same strength at any distance and is scaled
        // only by acceleration and the step length.
        Timeline.rigidbody2D.AddForce(delta.normalized * acceleration * Timeline.fixedDeltaTime, ForceMode2D.Force);
    }

    IEnumerator Beam() {
        ContinuousBeam.EnableBeam = true;
        var timer = 0f;
        while(timer < BeamDuration && Player.Instance != null) {
            timer += Time.fixedDeltaTime;
            // Movement is skipped in the first and last half second. With BeamDuration 2, the
            // enemy tracks the player only between 0.5 and 1.5 seconds.
            if(timer > .5f && BeamDuration - timer > .5f) {
                var playerPosition = Player.Instance.transform.position + Vector3.up * PlayerDistance;
                MoveTowardsTarget(playerPosition, AccelerationShooting);
            }

            // The beam goes dark for the last half second while the loop runs out. With
            // BeamDuration 2, that is from 1.5 seconds on.
            if(BeamDuration - timer < .5f) {
                ContinuousBeam.EnableBeam = false;
            }

            yield return new WaitForFixedUpdate();
        }

        ShootCooldown.Reset();
    }

    IEnumerator Follow() {
        while(Health.IsAlive && Player.Instance != null) {
            // The beam is forced off on every follow step, so it is lit only inside Beam.
            ContinuousBeam.EnableBeam = false;
            var playerPosition = Player.Instance.transform.position + Vector3.up * PlayerDistance;
            MoveTowardsTarget(playerPosition, AccelerationFollow);

            // Compares the hover point, not the enemy, with the beam's height, plus the horizontal
            // gap to the hover point.
            if(ShootCooldown.Ready && playerPosition.y > ContinuousBeam.transform.position.y && Mathf.Abs(playerPosition.x - transform.position.x) < BeamStartDistance) {
                yield return Beam();
            }

            yield return new WaitForFixedUpdate();
        }
    }

    public override void Despawn(bool reuseOfActive = false) {
        ContinuousBeam.EnableBeam = false;
        base.Despawn(reuseOfActive);
    }
}
