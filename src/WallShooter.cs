/*
 * Each DoShoot launches one pooled projectile from Source's position and rotation along its
 * forward axis; the pool is fetched in Start, which must have run first.
 */
using UnityEngine;

public class WallShooter : MonoBehaviour {

	public ProjectilePoolObject Projectile;
	public Transform Source;
	public float Force = 500;

	private ObjectPool pool;

	void Start() {

		pool = ObjectPoolManager.GetPool( Projectile );

	}

	public void DoShoot() {

		var shot = pool.Instantiate( Source.position, Source.rotation, null ) as ProjectilePoolObject;
		shot.Rigidbody2D.AddForce( Source.forward * Force );

	}

}
