/*
 * Drives an enemy that chases its target toward a randomly offset point and can optionally charge
 * at it. Each unstunned step with a target, it refreshes the offset when the interval is ready. In
 * ChargeMode, it charges when the cooldown has run out, the target is within ChargeRadius, and it
 * is visible. The charge brakes for ChargeDuration while turning toward the target, waits 0.1
 * seconds, applies an impulse, then pauses 0.5 seconds. Otherwise the bat accelerates toward the
 * target plus the offset plus one unit up. FixedUpdate can turn the graphic along the velocity.
 */
using System.Collections;
using UnityEngine;
using Chronos;

public class SkullBat : Enemy {
    public Interval RandomOffsetInterval;
    public float Acceleration = 1000;
    public float RandomOffsetRadius = 4;
    public bool RotateGraphicToVelocity = false;

    public bool ChargeMode = false;
	public bool ChargeModeRotate = true;
    public float ChargeRadius = 5;
    public float ChargeForce = 20;
    public float ChargeStopForce = 5;
    public float ChargeCooldown = 1f;
    public float ChargeDuration = 1;

    Vector3 randomOffset;

    public override void FixedUpdate() {
        base.FixedUpdate();
        if(RotateGraphicToVelocity) {
            if(Rigidbody2D.velocity.magnitude > .2f) {
                GraphicRoot.rotation = Quaternion.Slerp(GraphicRoot.rotation, MathUtil.Rotation2DFromDirection(Rigidbody2D.velocity.normalized), Timeline.fixedDeltaTime * 15);
            }
        }
    }

    public override IEnumerator AI() {
        yield return base.AI();
        // A local countdown that starts full after the fade-in, so the first charge cannot come
        // before ChargeCooldown of counted steps.
        var chargeCooldown = ChargeCooldown;
        while(Health.IsAlive) {
            yield return new WaitForFixedUpdate();
            if(Stun.IsStunned || Target == null) {
                continue;
            }

            if(RandomOffsetInterval.Ready) {
                randomOffset = Random.insideUnitCircle * RandomOffsetRadius;
                RandomOffsetInterval.Reset();
            }
            var delta = Target.position - transform.position;
            // Decremented only on steps that pass the stun and target check.
            chargeCooldown -= Timeline.fixedDeltaTime;
            if(ChargeMode && chargeCooldown <= 0 && delta.magnitude <= ChargeRadius && IsVisible) {
                // Reads the Animator on this object directly rather than the Animator field.
                var animator = GetComponent<Animator>();
                if(animator != null) {
                    animator.SetTrigger("Track");
                }
                var timer = 0f;
                while(timer <= ChargeDuration) {
                    yield return new WaitForFixedUpdate();
                    if(Target == null) {
                        // Without a target the wind-up timer does not advance.
                        continue;
                    }

                    // Braking force opposes the velocity and grows with speed.
                    Timeline.rigidbody2D.AddForce(-Rigidbody2D.velocity * ChargeStopForce * Timeline.fixedDeltaTime, ForceMode2D.Force);
                    timer += Timeline.fixedDeltaTime;
                    delta = Target.position - transform.position;
					if(ChargeModeRotate) {
						GraphicRoot.rotation = Quaternion.Slerp(GraphicRoot.rotation, MathUtil.Rotation2DFromDirection(delta.normalized), Timeline.fixedDeltaTime * 30);
					}
				}
				if(animator != null) {
					animator.SetTrigger("Charge");
				}
				yield return Timeline.WaitForSeconds(.1f);
                // The impulse uses delta from the last wind-up step; it is not re-aimed during the
                // 0.1-second wait.
                Timeline.rigidbody2D.AddForce(delta.normalized * ChargeForce, ForceMode2D.Impulse);
                chargeCooldown = ChargeCooldown;
                yield return Timeline.WaitForSeconds(.5f);
            } else {
                // Within 2 units the offset is dropped. Beyond that it scales with distance,
                // capped at the full offset. With RandomOffsetRadius 4, a distance of 3 uses 0.75
                // of the offset and a distance of 8 uses all of it.
                var scaledOffset = Vector3.Distance(transform.position, Target.position) < 2 ? Vector3.zero : randomOffset * Mathf.Clamp01(delta.magnitude / RandomOffsetRadius);
                var targetPosition = Target.position + scaledOffset + Vector3.up;
                var direction = (Vector2)(targetPosition - transform.position);

                Timeline.rigidbody2D.AddForce(direction.normalized * Acceleration * Timeline.fixedDeltaTime, ForceMode2D.Force);
            }
        }
    }
}
