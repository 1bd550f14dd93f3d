/*
 * Pulls a pooled pickup toward the player's centre each fixed step. Within PickUpRadius, once the
 * interval is ready, it spawns the pickup effect and despawns the projectile. Respawn resets the
 * interval that gates this.
 */
using UnityEngine;
using Chronos;

public class MoveTowardsPlayer : MonoBehaviour, IRecyclable {

	[Header("Components")]
	public Rigidbody2D Rigidbody2D;
	public Timeline Timeline;
	public ProjectilePoolObject ProjectilePoolObject;
	public ObjectPoolClient PickupEffectPool;

	public Interval PickupInterval;
	
	[Header("Parameters")]
	public float Force = 1000f;
	public float PickUpRadius = 2f;

	void FixedUpdate () {
			
		if(Player.Instance == null) {
			return;
		}

		var delta = Player.Instance.Center - transform.position;

		if(delta.magnitude < PickUpRadius && PickupInterval.Ready) {
			PickupEffectPool.Instantiate(transform.position, Quaternion.identity, null);
			ProjectilePoolObject.Despawn(false);
		} else {
			Rigidbody2D.AddForce(delta.normalized * Force * Timeline.fixedDeltaTime);
		}

	}
	
	public void Respawn () {
			
		PickupInterval.Reset ();

	}
	
	public void Despawn () {

	}

}
