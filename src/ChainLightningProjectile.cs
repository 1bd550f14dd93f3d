/*
 * On Respawn, fires a bolt forward that damages the first collider it hits. It then jumps to the
 * nearest collider it has not yet struck, adding one damage per jump, and draws the path as a
 * jagged line that fades in FixedUpdate. Chain stores the starting damage in baseDamage, and
 * Despawn writes it back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChainLightningProjectile : MonoBehaviour, IRecyclable
{
	public Damage Damage;
	public LineRenderer LineRenderer;
	public LayerMask HitMask;
	public PoolObject JumpEffect;
	public float InitialRadius = 8;
	public float Radius = 1;
	public float JumpRadius = 10;
	public int JumpCount = 3;
	public float JumpDelay = 0.1f;
	public float LineWidth = 1f;
	public Chronos.Timeline Timeline;
	public float Shake1 = 10;
	public float Shake2 = 5;

	float width;
	/// <summary>
	/// Despawn restores Damage.Amount from this value, so per-jump increments don't carry into the
	/// next spawn.
	/// </summary>
	float baseDamage = 3f;

	public void Despawn()
	{
		Damage.Amount = baseDamage;
	}

	void FixedUpdate()
	{
		// Each hit sets width to 1, and it then falls by 10 per timeline second, so the line is
		// gone 0.1 s after the last hit. The drawn width is width times LineWidth.
		width = Mathf.Max(0, width - Timeline.deltaTime * 10);
		LineRenderer.startWidth = width * LineWidth;
		LineRenderer.endWidth = width * LineWidth;
	}

	void AddChainPoint(Vector3 point)
	{
		// Continues from the line's current last point, so positionCount must already be at least
		// 1. Adds five jittered points plus the exact target: from 2 points the line grows to 8,
		// with points at 0, 0.2 … 0.8 of the segment, each offset by up to 0.45.
		var lastPoint = LineRenderer.GetPosition(LineRenderer.positionCount - 1);
		var steps = 5;

		var start = LineRenderer.positionCount;
		LineRenderer.positionCount += steps + 1;

		var delta = point - lastPoint;
		for (int i = 0; i < steps; i++)
		{
			LineRenderer.SetPosition(start + i, lastPoint + delta * (i/(float)steps) + (Vector3)Random.insideUnitCircle * 0.45f);
		}
		LineRenderer.SetPosition(start + steps, point);
	}

	IEnumerator Chain()
	{
		baseDamage = Damage.Amount;
		var colliders = new List<Collider2D>();
		// Shot speed scales both the cast distance and the jump radius, and is 5 when there is no
		// player.
		var shotSpeed = Player.Instance != null ? Player.Instance.ShotSpeed : 5;

		var jumpCount = JumpCount;
		if (Player.Instance != null)
		{
			// Each current ultimate charge adds three jumps, so JumpCount 3 with 2 charges gives
			// 9.
			jumpCount += Player.Instance.UltimateAction.ChargesCurrent * 3;
		}

		var jumpEffectPool = ObjectPoolManager.GetPool(JumpEffect);

		// Casts along transform.forward for InitialRadius times shotSpeed, for example 8 × 5 = 40
		// units.
		var hit = Physics2D.CircleCast(transform.position, Radius, transform.forward, InitialRadius * shotSpeed, HitMask);
		if (hit.collider != null)
		{
			Damage.Amount = baseDamage;
			var hitPosition = hit.point;

			colliders.Add(hit.collider);
			width = 1;

			var hitArea = hit.collider.GetComponent<HitArea>();
			if (hitArea != null)
			{
				Damage.DoDamage(hitArea);

				jumpEffectPool.Instantiate(hitPosition, JumpEffect.transform.rotation);
			}

			LineRenderer.positionCount = 1;
			LineRenderer.SetPosition(0, transform.position);
			AddChainPoint(hitPosition);

			CameraShake.Shake(Shake1);
			CameraFlash.Flash();

			for (int i = 0; i < jumpCount; i++)
			{
				// Picks the collider nearest the last hit point within JumpRadius times shotSpeed,
				// skipping any already recorded in colliders, so no target is struck twice.
				var next = Physics2D.OverlapCircleAll(hitPosition, JumpRadius * shotSpeed, HitMask).Where(d => !colliders.ToList().Contains(d)).OrderBy(d => Vector2.Distance(hitPosition, d.bounds.center)).ToList().FirstOrDefault();
				if (next == null)
					break;

				var nextArea = next.GetComponent<HitArea>();
				if (nextArea != null)
				{
					// Damage rises before each hit on a HitArea, and the floating text shows the
					// bonus over baseDamage; the third such jump shows +3.
					Damage.Amount++;
					var entity = nextArea.Health.GetComponent<Entity>();
					if (entity != null)
						entity.Message("+" + Mathf.FloorToInt(Damage.Amount - baseDamage), false);
					Damage.DoDamage(nextArea);
					jumpEffectPool.Instantiate(next.bounds.center, JumpEffect.transform.rotation);
					CameraShake.Shake(Shake2);
				}

				colliders.Add(next);

				var distance = Vector2.Distance(next.bounds.center, hitPosition);
				hitPosition = next.bounds.center;

				AddChainPoint(hitPosition);
				width = 1;
				// The pause grows with the distance jumped: a 6-unit jump with JumpDelay 0.1 waits
				// 0.6 s.
				yield return Timeline.WaitForSeconds(JumpDelay * distance);
			}
		}
		else
		{
			// On a miss, the bolt is drawn out to the full cast distance and deals no damage.
			width = 1;

			LineRenderer.positionCount = 1;
			LineRenderer.SetPosition(0, transform.position);

			AddChainPoint(transform.position + transform.forward * InitialRadius * shotSpeed);
		}
	}

	/// <summary>
	/// Each call starts a fresh chain coroutine.
	/// </summary>
	[Sirenix.OdinInspector.Button]
	public void Respawn()
	{
		StartCoroutine(Chain());
	}
}
