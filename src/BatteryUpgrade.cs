/*
 * Raises maximum ultimate power by Count times the equipped ultimate's cost, making room for extra
 * charges; with Cost 1 and Count 1, Max grows by 1.
 */
using UnityEngine;

public class BatteryUpgrade : Upgrade
{
	public int Count = 1;

	public override void Equip(Player player)
	{
		base.Equip(player);
		// With no ultimate equipped there is no cost to scale by, so nothing changes.
		if(player.UltimateAction.Ultimate == null)
		{
			return;
		}
		player.UltimatePower.Max += player.UltimateAction.Ultimate.Cost * Count;
		player.UltimatePower.Value = player.UltimatePower.Value;
	}
}
