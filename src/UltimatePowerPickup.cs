using UnityEngine;

public class UltimatePowerPickup : BasePickup
{
	public float Amount = 1;
	public override void Pickup(Player player)
	{
		if(hasBeenPickedUp)
		{
			return;
		}

		// Amount counts in whole ultimates: 0.5 adds half of Cost. Without an ultimate there is no
		// cost, and nothing is added.
		if(player.UltimateAction.Ultimate != null)
		{
			player.UltimatePower.Value += player.UltimateAction.Ultimate.Cost * Amount;
		}
		player.Pickup(this);
		base.Pickup(player);
	}
}
