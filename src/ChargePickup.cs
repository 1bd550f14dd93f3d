/*
 * Adds one full Cost of the player's current ultimate, if there is one, to ultimate power, then
 * runs the shared pickup steps.
 */
using UnityEngine;

public class ChargePickup : BasePickup
{
	public float Amount = 1;

	public override void Pickup(Player player)
	{
		if(hasBeenPickedUp)
		{
			return;
		}

		if(player.UltimateAction.Ultimate != null)
		{
			player.UltimatePower.Value += player.UltimateAction.Ultimate.Cost;
		}
		player.Pickup(this);
		base.Pickup(player);
	}
}
