/*
 * Fires a fan of pooled pellets on every jump, spread across Cone degrees with random jitter and
 * random force, and plays a sound at the player.
 */
using UnityEngine;

public class GunbootsUpgrade : Upgrade
{
	public ObjectPoolClient ProjectilePool;
	public int Pellets = 8;
	public float Spread = 1;
	public float Cone = 35;
	public float MinForce = 3000;
	public float MaxForce = 5000;
	public float Volume = 0.5f;
	public AudioClip UseClip;
	
	private UnityEngine.Events.UnityAction jumpAction;

	public override void Equip(Player player)
	{
		base.Equip(player);
		jumpAction += () =>
		{
			for(int i = 0; i < Pellets; i++)
			{
				// The angle is (i/Pellets − 0.5)·Cone + jitter + 90. With 8 pellets and Cone 35,
				// i=0 gives 72.5° and i=7 gives about 103.1°, a fan around 90°.
				var rotation = Quaternion.Euler(((float)i / (float)Pellets - 0.5f) * Cone + Random.Range(-Spread, Spread) + 90, 90, 0);
				var direction = rotation * Vector3.forward;
				var rb = ProjectilePool.Instantiate(player.transform.position, rotation).GetComponent<Rigidbody2D>();
				rb.AddForce(direction * Random.Range(MinForce, MaxForce));
				var dmg = rb.GetComponent<Damage>();
				if(dmg != null)
				{
					// Marks this upgrade as the source of each pellet's damage.
					dmg.Source = this.gameObject;
				}
			}
			SoundManager.PlayAtPosition(player.transform.position, UseClip, Volume);
		};

		// A second Equip would append another lambda to jumpAction and register the combined
		// delegate as a further listener.
		player.JumpAction.UEJump.AddListener(jumpAction);
	}
}
