using UnityEngine;

/// <summary>
/// A projectile that holds its place until Launch sends it along its forward at Speed. While
/// Follow is set, a moving projectile turns its velocity toward the player by Turn per second.
/// </summary>
public class FollowingProjectile : ProjectilePoolObject
{
	public float Speed = 8;
	public float Turn = 2;
	public bool Follow = true;

	public void Launch()
	{
		Rigidbody2D.velocity = transform.forward * Speed;
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		var velocity = Rigidbody2D.velocity;
		if (!Follow || Player.Instance == null || velocity == Vector2.zero)
		{
			return;
		}
		var toPlayer = (Vector2)(Player.Instance.Center - transform.position);
		var turned = Vector2.Lerp(velocity.normalized, toPlayer.normalized, Mathf.Clamp01(Turn * Timeline.fixedDeltaTime));
		Rigidbody2D.velocity = turned.normalized * velocity.magnitude;
	}
}
