/// <summary>
/// The stored ultimate energy. Gained power waits while the ultimate's PowerInterval runs after a
/// use.
/// </summary>
public class UltimatePower : ValueContainer
{
	/// <summary>
	/// Adds amount, clamped to Max. Unless force is set, nothing is added while the equipped
	/// ultimate's power interval is not ready.
	/// </summary>
	public void AddPower(float amount, bool force)
	{
		var ultimate = GetComponentInParent<Player>().UltimateAction.Ultimate;
		if (force || ultimate == null || ultimate.PowerInterval.Ready)
		{
			Value += amount;
		}
	}
}
