/*
 * Fires rings of pooled projectiles evenly around the object. DoShoot runs one sequence of
 * SalvoCount salvos, each placing RoundCount projectiles on a circle. They are pushed out either
 * as each is placed or one by one after the salvo, with delays and events marking each stage. The
 * shooting flag blocks overlapping sequences until the final cooldown, and Despawn stops a running
 * one.
 */
using FundamentalGameplayKit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static FundamentalGameplayKit.Targeting;
using UnityEngine.Events;

public class ShootAroundBehaviour : MonoBehaviour, IRecyclable {

	public Stun Stun;

	public int SalvoCount = 1;
	public int RoundCount = 3;
	public float StartDelay = 1;
	public float AfterShotDelay = 0.25f;
	public float AfterSalvoDelay = 1;
	public float AfterAddForceDelay = 0.1f;
	public float Cooldown = 1;
	public float StartDistance = 1;
	public float Force = 500;

	public bool AddForceImmediately = true;

	[Space()]

	public ObjectPoolClient ProjectilePool;

	[Space()]
	public UnityEvent UEStartShooting;
	public UnityEvent UEDoneShooting;
	public UnityEvent UEFireProjectile;

	private bool shooting = false;

	private Coroutine shootingCoroutine;

	private void AddForce( ProjectilePoolObject projectile ) {

		// Skips null or inactive projectiles, since a placed shot may no longer be active by the
		// time the salvo launches.
		if ( projectile == null || !projectile.gameObject.activeSelf ) { return; }

		Debug.DrawRay( projectile.Rigidbody2D.transform.position, projectile.Rigidbody2D.transform.forward * 3, Color.green, 2 );

		projectile.Rigidbody2D.AddForce( projectile.Rigidbody2D.transform.forward * Force );

		var stun = projectile.GetComponent<Stun>();
		if ( stun ) {
			// Launching clears any Stun on the projectile.
			stun.IsStunned = false;
		}

	}

	IEnumerator ShootSequence() {

		shooting = true;
		UEStartShooting.Invoke();

		// These waits use Unity's scaled time rather than a Chronos Timeline.
		yield return new WaitForSeconds( StartDelay );

		List<ProjectilePoolObject> projectiles = new List<ProjectilePoolObject>();

		for ( int j = 0 ; j < SalvoCount ; j++ ) {

			for ( int i = 0 ; i < RoundCount ; i++ ) {

				if ( Stun != null && Stun.IsStunned ) {
					// Waits out the remaining stun before placing the next projectile; the check
					// happens once per shot.
					yield return new WaitForSeconds( Stun.TimeLeft );
				}

				// The half-step offset rotates the ring. With RoundCount 3 the shots sit at 60°,
				// 180° and 300°, so none lies on the +x axis.
				float angle = (0.5f + i) / RoundCount * Mathf.PI * 2;

				var diff = new Vector2( Mathf.Cos( angle ), Mathf.Sin( angle ) );

				var projectile = ProjectilePool.Instantiate( transform.position + (Vector3)diff.normalized * StartDistance, 
					Quaternion.LookRotation( diff.normalized, Vector3.right ), 
					null ) as ProjectilePoolObject;

				if ( AddForceImmediately ) {
					AddForce( projectile );
				} else {
					projectiles.Add( projectile );
				}

				// The per-shot event fires only when there is an after-shot delay.
				if ( AfterShotDelay > 0 ) {
					UEFireProjectile.Invoke();
					yield return new WaitForSeconds( AfterShotDelay );
				}

			}

			// Each salvo launches only its own projectiles; AddForce skips those already inactive.
			UEFireProjectile.Invoke();

			// With AddForceImmediately the list stays empty, so this loop does nothing.
			foreach ( var projectile in projectiles ) {

				AddForce( projectile );
				yield return new WaitForSeconds( AfterAddForceDelay );

			}

			projectiles.Clear();

			if ( AfterSalvoDelay > 0 ) {
				yield return new WaitForSeconds( AfterSalvoDelay );
			}

		}

		UEDoneShooting.Invoke();

		yield return new WaitForSeconds( Cooldown );

		// Cleared only after the cooldown, so a DoShoot during it is ignored.
		shooting = false;

	}

	public void DoShoot() {

		if ( shooting ) { return; }

		shootingCoroutine = StartCoroutine( ShootSequence() );

	}

	public void Despawn() {

		if ( shootingCoroutine != null ) {
			// The stopped sequence never reaches its end, so the flag is cleared here for DoShoot
			// to work again after a respawn.
			StopCoroutine( shootingCoroutine );
			shooting = false;
		}
		
	}

	public void Respawn() {

	}

}
