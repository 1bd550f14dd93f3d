/*
 * Widens the player's attract action by adding Radius and Force to its current values on equip.
 */
using UnityEngine;

public class AttractUpgrade : Upgrade
{
	public float Radius = 6;
	public float Force = 0;
	public override void Equip(Player player)
	{
		base.Equip(player);
		player.AttractAction.Radius += Radius;
		player.AttractAction.Force += Force;
	}
}
