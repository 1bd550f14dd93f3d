/*
 * Adds Amount to the player's currency, passes the GenerateUltimatePower flag through, and then
 * runs the shared pickup steps.
 */
using UnityEngine;

public class CurrencyPickup : BasePickup
{
	public int Amount = 1;
	public bool GenerateUltimatePower = false;

	public override void Pickup(Player player)
	{
		if(hasBeenPickedUp)
		{
			return;
		}

		player.Currency.Add(Amount, GenerateUltimatePower);
		player.Pickup(this);
		base.Pickup(player);
	}
}
