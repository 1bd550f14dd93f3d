/*
 * Heals the player by Amount, which defaults to 2, then runs the shared pickup steps.
 */
using UnityEngine;

public class HealthPickup : BasePickup
{
	public float Amount = 2;
	public override void Pickup(Player player)
	{
		if(hasBeenPickedUp)
		{
			return;
		}

		player.Health.DoHeal(Amount);
		player.Pickup(this);
		base.Pickup(player);
	}
}
