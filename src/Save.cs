using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The progress of one save slot, kept under "Save" + Game.SaveSlot.
/// </summary>
public class Save : Store
{
	/// <summary>
	/// Spendable campaign currency.
	/// </summary>
	public int Gems;
	/// <summary>
	/// Lifetime gem total.
	/// </summary>
	public int AccumulatedGems;
	public int ArcadeHighscore;
	public int BounceHighscore;
	public int BounceChapterMax;
	public int AccumulatedKills;
	public int AccumulatedKillsStomp;
	/// <summary>
	/// Scene name of the selected map level.
	/// </summary>
	public string CurrentLevel = "";
	/// <summary>
	/// GameObject name of the arcade character; an unknown name selects the first.
	/// </summary>
	public string SelectedCharacter = "";
	public int Difficulty;
	/// <summary>
	/// Equippable ids; "" is an empty slot. A new slot holds the starting weapon and ultimate (the
	/// tutorial fires it), owned and within the starting load.
	/// </summary>
	public string EquippedWeapon = "Blaster";
	public string EquippedUltimate = "Nova";
	public List<string> EquippedUpgrades = new List<string>();
	/// <summary>
	/// Ids of bought shop items.
	/// </summary>
	public List<string> Bought = new List<string> { "Blaster", "Nova" };
	/// <summary>
	/// Keys of unlocked MetaUnlockables.
	/// </summary>
	public List<string> Unlocks = new List<string>();
	public int EquipmentLoad;
	public ArcadeLeaderboardMode ArcadeLeaderboardMode;
	public bool CenterLeaderboards;
	public int SelectedLeaderboard;
	/// <summary>
	/// Per-level records keyed by scene name.
	/// </summary>
	public Dictionary<string, LevelSaveData> LevelSaveData = new Dictionary<string, LevelSaveData>();

	[SerializeField]
	Dictionary<string, HighscoreData> highscores = new Dictionary<string, HighscoreData>();

	internal override string GetKey()
	{
		return "Save" + Game.SaveSlot;
	}

	/// <summary>
	/// The record for the scene, created and kept on first use.
	/// </summary>
	public LevelSaveData GetOrCreateSaveData(string scene)
	{
		if (!LevelSaveData.TryGetValue(scene, out LevelSaveData data))
		{
			data = new LevelSaveData();
			LevelSaveData[scene] = data;
		}
		return data;
	}

	/// <summary>
	/// The highscore for the key, created and kept on first use.
	/// </summary>
	public HighscoreData GetOrCreateHighscoreData(string key)
	{
		if (!highscores.TryGetValue(key, out HighscoreData data))
		{
			data = new HighscoreData();
			highscores[key] = data;
		}
		return data;
	}
}
