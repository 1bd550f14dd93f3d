/*
 * Multiplies the scene GemSpawner's heart chance by Chance and heart cooldown by Cooldown.
 * Repeated equips compound, and with no spawner nothing changes.
 */
using UnityEngine;

public class HeartDropRateUpgrade : Upgrade
{
	public float Chance = 1.5f;
	public float Cooldown = 0.75f;

	public override void Equip(Player player)
	{
		base.Equip(player);
		GemSpawner spawner = FindObjectOfType<GemSpawner>();
		if(spawner == null)
		{
			return;
		}
		spawner.HeartChance *= Chance;
		spawner.HeartCooldown *= Cooldown;
	}
}
