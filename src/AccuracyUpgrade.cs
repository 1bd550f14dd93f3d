/// <summary>
/// Adds Amount, negative by default, to the player's Accuracy once when equipped.
/// </summary>
public class AccuracyUpgrade : Upgrade
{
	public float Amount = -0.5f;

	public override void Equip(Player player)
	{
		base.Equip(player);
		player.Accuracy += Amount;
	}
}
