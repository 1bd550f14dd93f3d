/*
 * Enables the player's AirborneReward component when this upgrade is equipped.
 */
using UnityEngine;
using UnityEngine.Events;

public class AirborneRewardUpgrade : Upgrade
{
	public override void Equip(Player player)
	{
		base.Equip(player);
		player.GetComponent<AirborneReward>().enabled = true;
	}
}
