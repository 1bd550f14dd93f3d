/*
 * On landing, kicks and shakes the camera, then launches two pooled projectiles left and right.
 * Each is scaled by Scale and given this Source and damage.
 */
using UnityEngine;

public class GroundImpactEffect : MonoBehaviour
{
	public GameObject Source;
	public ProjectilePoolObject Projectile;
	public float Scale = 1;
	public float Force = 1000;
	public float Damage = 1;

	ObjectPool groundImpactPool;

	void Start()
	{
		// The pool is fetched in Start, so DoLand needs Start to have run.
		groundImpactPool = ObjectPoolManager.GetPool(Projectile);
	}

	public void DoLand()
	{
		CameraKick.Kick(Vector3.up * 10);
		CameraShake.Shake(12);

		var groundImpact = groundImpactPool.Instantiate(transform.position, Quaternion.LookRotation(Vector3.left));
		var impactRigidbody = groundImpact.GetComponent<Rigidbody2D>();
		// The push is Force times Scale, for example 1000 × 2 = 2000 leftward.
		impactRigidbody.AddForce(Vector2.left * Force * Scale);

		var groundImpact2 = groundImpactPool.Instantiate(transform.position, Quaternion.LookRotation(Vector3.right));
		var impactRigidbody2 = groundImpact2.GetComponent<Rigidbody2D>();
		impactRigidbody2.AddForce(Vector2.right * Force * Scale);

		impactRigidbody.transform.localScale = Vector3.one * Scale;
		impactRigidbody2.transform.localScale = Vector3.one * Scale;

		// Damage settings are applied only to projectiles that carry a Damage component.
		var groundDamage = impactRigidbody.GetComponent<Damage>();
		if (groundDamage != null)
		{
			groundDamage.Source = Source;
			groundDamage.Amount = this.Damage;
		}

		var groundDamage2 = impactRigidbody2.GetComponent<Damage>();
		if (groundDamage2 != null)
		{
			groundDamage2.Source = Source;
			groundDamage2.Amount = this.Damage;
		}
	}
}
