using System;

/// <summary>
/// What the save keeps for one level, keyed by its scene name.
/// </summary>
[Serializable]
public class LevelSaveData
{
	public bool Cleared;
	/// <summary>
	/// Map button interactable even without a cleared neighbour.
	/// </summary>
	public bool Available;
	public bool Presented;
	public bool Objective1Cleared;
	public bool Objective2Cleared;
	public bool Objective3Cleared;
	public int Tries;
	public int Highscore;
	public bool ShownGemSpawn;
}
