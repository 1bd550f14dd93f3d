/// <summary>
/// Raises the player's max health by Amount and heals the same amount on equip.
/// </summary>
public class HealthUpgrade : Upgrade
{
	public int Amount = 3;
	public override void Equip(Player player)
	{
		base.Equip(player);
		player.Health.Max += Amount;
		player.Health.Value += Amount;
	}
}
