using UnityEngine;

/// <summary>
/// Arcade experience: Value fills toward Thresholds[Level]; reaching it raises Level, keeps the
/// excess, and gives an upgrade point. The last threshold index is the max level.
/// </summary>
public class Experience : MonoBehaviour
{
	public int[] Thresholds = { 500, 1000, 2000, 4000, 8000 };
	public int Level;
	public float Value;
	public int UpgradePoints;
	public AudioClip LevelUpClip;

	public void DoAddExperience(int amount, bool silent = false)
	{
		if (Level >= Thresholds.Length - 1)
		{
			return;
		}
		Value += amount;
		var levelled = false;
		while (Level < Thresholds.Length - 1 && Value >= Thresholds[Level])
		{
			Value -= Thresholds[Level];
			Level++;
			UpgradePoints++;
			levelled = true;
		}
		if (levelled && !silent)
		{
			SoundManager.PlayAtPosition(transform.position, LevelUpClip);
		}
	}
}
