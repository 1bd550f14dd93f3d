/*
 * Steers a rigidbody to hover between MinDistance and MaxDistance of a point offset from the
 * target. The offset is re-rolled within RandomOffsetRadius each time RandomOffsetInterval is
 * ready. Inside that band UEInRange fires, at most once per InRangeThrottle.
 */
using FundamentalGameplayKit;
using UnityEngine;
using static FundamentalGameplayKit.Targeting;
using UnityEngine.Events;

public class KeepDistanceBehaviour : MonoBehaviour {
	
	public Stun Stun;

	public float MinDistance = 3;
	public float MaxDistance = 7;
	public float AccelerationForward = 400;
	public float AccelerationBack = 600;

	[Space()]

	public Target Target;
	public Rigidbody2D Rigidbody2D;

	[Space()]
	public Vector2 RandomOffset = Vector3.up;
	public float RandomOffsetRadius = 5;
	public Interval RandomOffsetInterval;

	[Space()]
	public Interval InRangeThrottle;
	public UnityEvent UEInRange;

	void FixedUpdate() {

		if ( Stun != null && Stun.IsStunned ) { return; }

		// The offset keeps being re-rolled even while there is no target.
		if ( RandomOffsetInterval.Ready ) {

			RandomOffset = Random.insideUnitCircle * RandomOffsetRadius;
			RandomOffsetInterval.Reset();

		}

		if ( Target.Transform == null ) { return; }

		var diff = (Vector2)(Target.Transform.position + (Vector3)RandomOffset - transform.position);

		if ( diff.magnitude <= MaxDistance && diff.magnitude >= MinDistance && InRangeThrottle.Ready ) {
			UEInRange.Invoke();
			InRangeThrottle.Reset();
		}

		// Inside the band no force is applied; at exactly MaxDistance the event fires and the
		// forward push still happens.
		if ( diff.magnitude >= MaxDistance ) {

			Rigidbody2D.AddForce( diff.normalized * AccelerationForward * Time.fixedDeltaTime );

		} else if ( diff.magnitude <= MinDistance ) {

			Rigidbody2D.AddForce( -diff.normalized * AccelerationBack * Time.fixedDeltaTime );

		}

	}

}
