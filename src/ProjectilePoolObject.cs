/*
 * Pooled projectile that lives for Lifespan seconds of its Timeline and fades its sprite and glow
 * over the last FadeTime seconds. Dealing damage or a physics collision spawns a pooled hit
 * effect, and the projectile despawns if DestroyOnCollision is set. Awake caches the colors and
 * the particle placement that Respawn restores.
 */
using Chronos;
using UnityEngine;

public class ProjectilePoolObject : PoolObject
{
	public Damage Damage;
	public Rigidbody2D Rigidbody2D;
	public ParticleSystem ParticleSystem;
	public PoolObject HitEffect;

	public float Lifespan = 1;
	public float FadeTime = 0.25f;
	public Timeline Timeline;

	Vector3 particleSystemPosition;
	Transform particleSystemParent;

	ObjectPool hitEffectOP;

	public SpriteRenderer SpriteRenderer;
	public SpriteRenderer SpriteRendererGlow;
	public DamageArea DamageArea;

	Color spriteColor;
	Color spriteGlowColor;

	public Pushback Pushback;

	float time = 0;

	public bool DisableCollisionOnFade = false;
	public bool DestroyOnCollision = true;

	public bool RotateToVelocity = false;

	public override void Awake()
	{
		base.Awake();

		if(ParticleSystem != null)
		{
			particleSystemPosition = ParticleSystem.transform.localPosition;
			particleSystemParent = ParticleSystem.transform.parent;
		}

		spriteColor = SpriteRenderer.color;
		spriteGlowColor = SpriteRendererGlow.color;

		hitEffectOP = ObjectPoolManager.GetPool(HitEffect);

		Damage.DamageDone += OnCollision;

	}

	void OnCollision()
	{
		hitEffectOP.Instantiate(transform.position, HitEffect.transform.rotation, null);
		if(DestroyOnCollision)
		{
			Despawn();
		}
	}

	public virtual void FixedUpdate()
	{
		time += Timeline.fixedDeltaTime;

		if(RotateToVelocity)
		{
			if(Rigidbody2D.velocity.magnitude > 0)
			{
				transform.rotation = Quaternion.LookRotation(Rigidbody2D.velocity.normalized);
			}
		}

		// A negative Lifespan turns off both expiry and fading.
		if(Lifespan >= 0 && time > Lifespan)
		{
			Despawn();
		}
		else if(Lifespan >= 0 && time >= Lifespan - FadeTime)
		{
			// timeLeft falls from 1 to 0 across the fade. With Lifespan 1, FadeTime 0.25 and time
			// 0.9: 1 - 0.15/0.25 = 0.4, so alpha is 40% of the cached value.
			float timeLeft = 1 - ((time - (Lifespan - FadeTime)) / FadeTime);
			Color color = spriteColor;
			Color glowColor = spriteGlowColor;
			color.a *= timeLeft;
			glowColor.a *= timeLeft;
			SpriteRenderer.color = color;
			SpriteRendererGlow.color = glowColor;
		}
	}

	public override void Despawn(bool reuseOfActive = false)
	{
		if(ParticleSystem != null)
		{
			// The particle system is unparented and stopped so that particles already emitted stay
			// where they are. Respawn reattaches it at its cached local position.
			ParticleSystem.transform.SetParent(null);
			ParticleSystem.Stop();
		}

		time = 0;
		// Zeroing the velocity keeps a reused projectile from starting with its old motion.
		Rigidbody2D.velocity = Vector3.zero;
		base.Despawn(reuseOfActive);
	}

	public override void Respawn()
	{
		if(ParticleSystem != null)
		{
			ParticleSystem.gameObject.SetActive(true);
			ParticleSystem.Clear();
			ParticleSystem.Play();
			ParticleSystem.transform.SetParent(particleSystemParent);
			ParticleSystem.transform.localPosition = particleSystemPosition;
		}

		SpriteRenderer.color = spriteColor;
		SpriteRendererGlow.color = spriteGlowColor;

		time = 0;
		base.Respawn();
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		OnCollision();
	}
}
