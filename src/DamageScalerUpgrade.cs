/// <summary>
/// Finds the DamageScaler entry named Key and multiplies or adds Amount to its Value according to
/// ScaleMode; a missing entry is ignored, and with Amount 2 a value of 3 becomes 6 or 5.
/// </summary>
public class DamageScalerUpgrade : Upgrade
{
	public string Key = "";
	public int Amount = 2;
	public DamageScaleMode ScaleMode;

	public override void Equip(Player player)
	{
		base.Equip(player);
		var item = DamageScaler.Get(Key);
		if(item != null && ScaleMode == DamageScaleMode.Multiply)
		{
			item.Value *= Amount;
		}
		if(item != null && ScaleMode == DamageScaleMode.Add)
		{
			item.Value += Amount;
		}
	}
}
