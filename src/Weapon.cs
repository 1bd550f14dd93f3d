using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The held weapon: each use fires one Projectile from the player's muzzle with Force, turned by up
/// to Spread degrees times the player's Accuracy, then waits its Interval.
/// </summary>
public class Weapon : Equippable
{
	public Sprite WeaponSprite;
	public PoolObject Projectile;
	public float Force = 1000;
	public float Spread = 5;
	public Interval Interval = new Interval();
	public UnityEvent Used = new UnityEvent();

	public override void Equip(Player player)
	{
		player.AttackAction.Weapon = this;
		Interval.Timeline = player.Timeline;
		Interval.MakeReady();
	}

	public void Use(Player player)
	{
		Interval.Reset();
		Used.Invoke();
		var source = player.ProjectileSource;
		var rotation = Quaternion.Euler(0, 0, Random.Range(-Spread, Spread) * player.Accuracy) * Quaternion.LookRotation(source.forward);
		var projectile = ObjectPoolManager.GetPool(Projectile).Instantiate(source.position, rotation);
		projectile.GetComponent<Rigidbody2D>().AddForce(projectile.transform.forward * Force);
		var damage = projectile.GetComponent<Damage>();
		if (damage != null)
		{
			damage.Source = player.gameObject;
		}
	}
}
