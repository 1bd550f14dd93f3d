/*
 * Fires bursts of Count pooled projectiles straight at the target, one per Interval, as a state
 * machine polled in FixedUpdate. DoShoot arms a burst and restarts StartDelay. Each shot counts
 * down, and the last one restarts EndDelay. When EndDelay is ready, UEDoneShooting fires, Cooldown
 * restarts and the burst ends.
 */
using FundamentalGameplayKit;
using UnityEngine;
using static FundamentalGameplayKit.Targeting;
using UnityEngine.Events;

public class ShootBehaviour : MonoBehaviour {

	public Stun Stun;

	public int Count = 3;
	public float StartDistance = 1;
	public float Force = 500;

	[Space()]
	public Target Target;

	[Space()]
	public ObjectPoolClient ProjectilePool;

	[Space()]
	public Interval Interval;
	public Interval StartDelay;
	public Interval EndDelay;
	public Interval Cooldown;

	[Space()]
	public UnityEvent UEDoneShooting;
	public UnityEvent UEFireProjectile;

	int count = 0;
	bool shooting = false;

	void Start() {

		// Cooldown starts ready, so the first burst isn't held back.
		Cooldown.MakeReady();

	}

	void FixedUpdate() {

		if ( Target.Transform == null || Stun.IsStunned ) { return; }

		if ( StartDelay.Ready && Interval.Ready && shooting && count > 0 && Cooldown.Ready ) {

			var diff = (Vector2)(Target.Transform.position - transform.position);

			var projectile = ProjectilePool.Instantiate( transform.position + (Vector3)diff.normalized * StartDistance, 
				Quaternion.LookRotation( diff.normalized ), 
				null ) as ProjectilePoolObject;

			// The force goes along diff itself, not the projectile's forward.
			projectile.Rigidbody2D.AddForce( diff.normalized * Force );

			UEFireProjectile.Invoke();

			Interval.Reset();

			count--;

			if ( count == 0 ) {
				EndDelay.Reset();
			}

		}

		if ( shooting && count == 0 && EndDelay.Ready ) {

			UEDoneShooting.Invoke();

			Cooldown.Reset();

			shooting = false;

		}

	}

	public void DoShoot() {

		// Calling DoShoot mid-burst restarts the count and the start delay; Cooldown isn't checked
		// here but gates each shot above.
		shooting = true;
		count = Count;
		StartDelay.Reset();

	}

}
