/*
 * Keeps a frozen object inside a pooled ice block until the block's timer runs out or its health
 * does. Freeze must be called before either ending, since both use the recorded object. Respawn
 * refills health, restarts the timer and subscribes Explode to the death event. Each fixed step
 * the sprite blinks once less than a quarter of the time is left, and a ready timer thaws the
 * block. Both endings unfreeze the object and then call Despawn, which clears the reference and
 * unsubscribes.
 */
using UnityEngine;
using Chronos;
using Sirenix.OdinInspector;

public class IceBlock : PoolObject {
	public Health Health;
	public Damage Damage;
	public float Force = 1500;
	public ObjectPoolClient ExplosionProjectile;
	public SpriteRenderer SpriteRenderer;
	public Interval Interval;
	public FlashSprite FlashSprite;
	public int Count = 6;
	public float ShakeAmount = 10;

	Freezable frozen;

	public void Freeze (Freezable freezable) {
		
		this.frozen = freezable;

	}

	void Explode () {

		CameraShake.Shake(ShakeAmount);

		for(int i = 0; i < Count; i++) {
			// Projectiles are spread evenly around a circle, so with Count 6 they leave at 0, 60,
			// 120, 180, 240 and 300 degrees.
			float angle = ((float)i / Count) * Mathf.PI * 2;
			var p = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
			var projectile = ExplosionProjectile.Instantiate (transform.position + (Vector3)p.normalized ,
                Quaternion.LookRotation(p.normalized, Vector3.right),
                null);
			projectile.GetComponent<Rigidbody2D>().AddForce(p*Force);
		}
		frozen.Unfreeze ();

		var playerHitArea = frozen.GetComponentInChildren<HitArea>();
		if(playerHitArea != null ) {
			Damage.DoDamage (playerHitArea);
		}

		frozen.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

		Despawn ();

	}

	void Thaw () {

		frozen.Unfreeze();

		Despawn ();

	}

	void Start () {

	}

	void FixedUpdate () {

		if (Interval.Ready) {
			Thaw ();
		}

		if (Interval.FractionLeft < 0.25f) {
			SpriteRenderer.enabled = !SpriteRenderer.enabled;
		}

	}

	public override void Respawn() {

		base.Respawn();

		Health.Value = Health.Max;

		Interval.Reset();

		// The blink before a thaw may have left the sprite off.
		SpriteRenderer.enabled = true;

		FlashSprite.DoFlash();

		Health.Death += Explode;

	}

	public void Despawn() {

		Despawn(false);

		frozen = null;

		Health.Death -= Explode;

	}

}
