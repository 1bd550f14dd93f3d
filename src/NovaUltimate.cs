/*
 * Clears nearby bullets and fires a ring of projectiles. Every ProjectilePoolObject whose collider
 * on the DespawnBullets layers overlaps a Radius circle at the player's centre is despawned. Then
 * Count projectiles spawn evenly around that centre.
 */
using UnityEngine;

public class NovaUltimate : Ultimate
{
	
	public ObjectPoolClient ProjectilePool;
	public int Count = 16;
	public float Force = 500;
	public float Radius = 5;
	public LayerMask DespawnBullets;

	public override void Use()
	{
		base.Use();
		// Half a unit above the transform; used for both the clearing circle and the ring.
		Vector3 center = Player.transform.position + (Vector3.up * 0.5f);
		Collider2D[] colliders = Physics2D.OverlapCircleAll(center, Radius, DespawnBullets);
		foreach (Collider2D col in colliders)
		{
			ProjectilePoolObject ppo = col.GetComponentInParent<ProjectilePoolObject>();
			if (ppo != null)
			{
				ppo.Despawn(false);
			}
		}
		for (int i = 0; i < Count; i++)
		{
			// With Count 16 the projectiles sit 22.5° apart, starting along +x.
			float angle = ((float)i / (float)Count) * (Mathf.PI * 2);
			Vector2 dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
			// Each projectile starts one unit out from the centre along its own direction.
			Vector3 pos = center + (Vector3)(dir.normalized);
			var rb = ProjectilePool.Instantiate(
				pos,
				Quaternion.LookRotation(dir.normalized, Vector3.right)
				).GetComponent<Rigidbody2D>();
			// Even-indexed projectiles get 75% force, so the ring splits into two alternating
			// speeds.
			rb.AddForce(dir * Force * (i % 2 == 0 ? 0.75f : 1));
		}
	}
}
