/*
 * Overwrites the scene GemSpawner's charge drop threshold and cooldown with this upgrade's values;
 * with no spawner it logs a message and changes nothing.
 */
using UnityEngine;

public class FastChargeUpgrade : Upgrade
{
	public float ChargeDropThreshold = 10;
	public float ChargeDropCooldown = 20;

	public override void Equip(Player player)
	{
		base.Equip(player);
		GemSpawner spawner = FindObjectOfType<GemSpawner>();
		if(spawner == null)
		{
			Debug.Log("Found no Gem Spawner");
			return;
		}
		// These are plain assignments, not increments, so equipping twice has the same effect as
		// once.
		spawner.ChargeDropCooldown = ChargeDropCooldown;
		spawner.ChargeDropThreshold = ChargeDropThreshold;
	}
}
