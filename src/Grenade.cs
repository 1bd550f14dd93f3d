/*
 * Makes a projectile explode once: when its timer runs out, when it deals damage, or when its
 * damage area collides. Exploding spawns a pooled explosion, with the prefab scale multiplied by
 * the argument, and despawns the projectile. hasExploded blocks repeat triggers until Despawn or
 * Respawn clears it and rearms the timer.
 */
using UnityEngine;

public class Grenade : MonoBehaviour, IRecyclable
{
	public ProjectilePoolObject ProjectilePoolObject;
	public PoolObject Explosion;

	ObjectPool pool;
	float timer = 0;
	bool hasExploded = false;
	public float ExplodeAfter = 2;

	public void Explode(float scale = 1)
	{
		if(hasExploded)
		{
			return;
		}

		hasExploded = true;

		pool.Instantiate(transform.position, Quaternion.identity, null).transform.localScale = Explosion.transform.localScale * scale;
		ProjectilePoolObject.Despawn();
	}

	public void DoExplode()
	{
		Explode();
	}

	void FixedUpdate()
	{
		// The countdown runs on the projectile's Timeline, so slowed time delays the blast.
		timer -= ProjectilePoolObject.Timeline.fixedDeltaTime;

		if(timer <= 0)
		{
			Explode();
		}
	}

	void Awake()
	{
		pool = ObjectPoolManager.GetPool(Explosion);

		ProjectilePoolObject.Damage.DamageDone += DoExplode;
		ProjectilePoolObject.DamageArea.Collision += OnCollision;
	}

	void OnCollision(Rigidbody2D obj)
	{
		Explode();
	}

	public void Despawn()
	{
		timer = ExplodeAfter;
		hasExploded = false;
	}

	public void Respawn()
	{
		hasExploded = false;
		timer = ExplodeAfter;
		GetComponent<Rigidbody2D>().AddTorque(Random.Range(-100,100));
	}
}
