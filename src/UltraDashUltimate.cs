/*
 * Dashes the player along the aim direction behind a shield. Use spends power and starts a
 * coroutine that spawns a shield following the player and a start explosion. It turns off
 * rigidbody simulation and moves the transform each fixed step until the target distance is
 * covered.
 */
using System.Collections;
using UnityEngine;

public class UltraDashUltimate : Ultimate
{
	public PoolObject Start;
	public PoolObject Shield;
	private PoolObject spawned;
	private ObjectPool poolStart, poolShield;
	public float Speed = 40;
	public AnimationCurve SpeedCurve;

	public override void Use()
	{
		base.Use();
		StartCoroutine(Dash());
	}

	public override void Equip(Player player)
	{
		base.Equip(player);
		poolStart = ObjectPoolManager.GetPool(Start);
		// Both pools are fetched here, so Use only works after Equip.
		poolShield = ObjectPoolManager.GetPool(Shield);
	}

	IEnumerator Dash()
	{
		var obj = poolShield.Instantiate(Player.Center, Quaternion.identity);
		// Mirrors the shield horizontally to match the way ProjectileSource faces.
		obj.transform.localScale = new Vector3(Player.ProjectileSource.forward.x > 0 ? 1 : -1, 1, 1);
		spawned = obj;
		var keepOffset = obj.GetComponent<KeepOffset>();
		keepOffset.Follow = Player.transform;
		keepOffset.enabled = true;
		var explosion = poolStart.Instantiate(Player.transform.position, Quaternion.identity);
		var animator = obj.GetComponent<Animator>();
		var dir = Player.Controls.AimDirection;
		var start = Player.Center;
		// The target is an x coordinate 8 units from the camera's x in the aim's horizontal
		// direction; only the x gap to the player's centre sets the distance.
		var end = Game.Instance.GameCamera.transform.position.x + dir.x * 8;
		var distance = Mathf.Abs(start.x - end);
		// With simulation off, the rigidbody does not move the player while the transform is
		// driven by hand; it is re-enabled after the loop.
		Player.Rigidbody2D.simulated = false;
		Player.JumpAction.TorqueEffect.Clear();
		float x = 0;
		while (x <= distance)
		{
			yield return new WaitForFixedUpdate();
			// The curve is sampled at progress, straight-line distance from start over distance. A
			// curve value of 1, Speed 40 and fixed delta 0.02 give 0.8 units per step.
			var step = SpeedCurve.Evaluate((Player.Center - start).magnitude / distance) * Speed * Player.Timeline.fixedDeltaTime;
			x += step;
			// Movement follows the full aim vector, but x sums only step lengths, so the loop ends
			// once the summed steps pass distance.
			Player.transform.position += dir * step;
		}
		animator.SetTrigger("Exit");
		Player.Rigidbody2D.simulated = true;
	}
}
