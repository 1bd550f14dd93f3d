/*
 * Fires a fan of pooled projectiles from ProjectileSource. ShotCount shots are spread evenly
 * across ShootCone degrees around the source's forward direction, and each is pushed along its own
 * facing.
 */
using FundamentalGameplayKit;
using UnityEngine;

public class ConeShoot : MonoBehaviour {

	public Transform ProjectileSource;
	public ProjectilePoolObject Projectile;
	public float ShootForce = 300;
	public float ShootCone = 90;
	public int ShotCount = 5;

	private ObjectPool projectilePool;

	public void DoShoot() {

		// The pool is looked up on the first shot and then kept.
		if ( projectilePool == null ) {
			projectilePool = ObjectPoolManager.GetPool( Projectile );
		}

		for ( int i = 0 ; i < ShotCount ; i++ ) {

			// Spreads shots evenly from -cone/2 to +cone/2; with 90° and 5 shots: -45, -22.5, 0,
			// 22.5, 45. A single shot goes straight ahead.
			float angle = (ShotCount > 1 ? (float)i / (ShotCount - 1) - 0.5f : 0) * ShootCone;

			// Faces the source's forward direction, then turns about z by the shot's angle, so the
			// force at the end follows that turned forward.
			var rot = Quaternion.Euler(0, 0, angle) * Quaternion.LookRotation( ProjectileSource.forward );

			var projectile = projectilePool.Instantiate( ProjectileSource.position, rot, null ) as ProjectilePoolObject;

			var follow = projectile.GetComponent<FollowingProjectile>();
			if ( follow != null ) {
				// Follow is switched on for every shot, whatever state the pooled object comes
				// back in.
				follow.Follow = true;
			}

			projectile.Rigidbody2D.AddForce( projectile.transform.forward * ShootForce );

		}

	}

}
