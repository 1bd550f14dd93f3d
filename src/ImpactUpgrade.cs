/*
 * On a landing whose velocity reaches Threshold while Interval is ready, launches pooled
 * projectiles left and right. Their size, force and damage scale with how hard the landing was. It
 * then resets the interval and shakes the camera.
 */
using UnityEngine;

public class ImpactUpgrade : Upgrade
{
	public ObjectPoolClient ProjectilePool;
	public Interval Interval;
	public float Force = 1000;
	public float Threshold = 1;
	public float MaxForce = 10;
	public float MinScale = 0.5f;
	public float MaxScale = 1.5f;
	public float Damage = 3;

	private UnityEngine.Events.UnityAction<Vector2> landAction;

	public override void Equip(Player player)
	{
		base.Equip(player);
		landAction += (v) =>
		{
			// Weak landings are dropped before the cooldown is checked, so they never touch the
			// interval.
			if(v.magnitude < Threshold)
			{
				return;
			}
			if(!Interval.Ready)
			{
				return;
			}
			// Maps landing speed from Threshold..MaxForce onto 0..1, clamped to
			// MinScale..MaxScale. Speed 5.5 gives 0.5, and speed 19 gives 2, clamped to 1.5; a
			// landing just over Threshold still gets MinScale 0.5.
			float scale = Mathf.Clamp((v.magnitude - Threshold) / (MaxForce - Threshold), MinScale, MaxScale);
			var leftProjectile = ProjectilePool.Instantiate(player.transform.position, Quaternion.LookRotation(Vector2.left)).GetComponent<Rigidbody2D>();
			leftProjectile.AddForce(Vector2.left * Force * scale);
			var rightProjectile = ProjectilePool.Instantiate(player.transform.position, Quaternion.LookRotation(Vector2.right)).GetComponent<Rigidbody2D>();
			rightProjectile.AddForce(Vector2.right * Force * scale);
			leftProjectile.transform.localScale = Vector3.one * scale;
			rightProjectile.transform.localScale = Vector3.one * scale;
			var leftDamager = leftProjectile.GetComponent<Damage>();
			if(leftDamager != null)
			{
				leftDamager.Source = this.gameObject;
				// Damage 3 at scale 1.5 gives 4.5 per projectile.
				leftDamager.Amount = this.Damage * scale;
			}
			var rightDamager = rightProjectile.GetComponent<Damage>();
			if(rightDamager != null)
			{
				rightDamager.Source = this.gameObject;
				rightDamager.Amount = this.Damage * scale;
			}
			// Reset only after a shot, so rejected landings leave the cooldown running.
			Interval.Reset();
			CameraShake.Shake(scale * 10);
		};
		player.JumpAction.UELand.AddListener(landAction);
	}
}
