using System.Collections.Generic;
using InControl;
using UnityEngine;
using Xunit;

public class CampaignTests
{
	const string TwoWaves = "WAVE START\nSkull 1\nWAVE END\nWAVE START\nSkull 2\nWAVE END";

	static CampaignLevelResultUI Result => Object.FindObjectOfType<CampaignLevelResultUI>();

	static bool Shown(CampaignLevelResult result)
	{
		return Result != null && Result.Animator.GetBool(result.ToString());
	}

	/// <summary>
	/// Saves the save's content and starts "Inferno 1" with two waves, as Play on its equip screen
	/// does.
	/// </summary>
	static void StartLevel(Save save)
	{
		save.Save();
		TestWorld.Scene("Inferno 1", () => LevelScene.Campaign(TwoWaves));
		TestWorld.Load("Inferno 1");
	}

	[Fact]
	public void LevelPlayedToTheEndIsSavedAsClearedAndShowsTheResult()
	{
		var save = TestWorld.Boot();
		save.Gems = 100;
		save.GetOrCreateSaveData("Inferno 1").Tries = 2;
		StartLevel(save);

		LevelScene.Fight(() => Shown(CampaignLevelResult.Success));

		var stored = LevelScene.Stored();
		var data = stored.LevelSaveData["Inferno 1"];
		Assert.True(data.Cleared);
		Assert.Equal(3, data.Tries);
		Assert.True(data.Objective1Cleared && data.Objective2Cleared && data.Objective3Cleared);
		// Three enemies of three gems each.
		Assert.Equal(109, stored.Gems);
		Assert.Equal(new[] { "2/2", "9", "109", "3" }, new[] { Result.WaveText.text, Result.GemsText.text, Result.TotalGemsText.text, Result.TriesText.text });
	}

	[Fact]
	public void DeathInALevelSavesAFailure()
	{
		StartLevel(TestWorld.Boot());
		LevelScene.Fight(() => Object.FindObjectOfType<Enemy>() != null);

		LevelScene.Kill(Player.Instance.GetComponent<HitArea>());
		LevelScene.Run(() => Shown(CampaignLevelResult.Failure));

		Assert.True(Shown(CampaignLevelResult.Failure));
		var data = LevelScene.Stored().LevelSaveData["Inferno 1"];
		Assert.False(data.Cleared);
		Assert.Equal(1, data.Tries);
		Assert.Equal("0/2", Result.WaveText.text);
	}

	[Fact]
	public void LevelGivesThePlayerTheSavedLoadout()
	{
		var save = TestWorld.Boot();
		save.Bought.AddRange(new[] { "Spread Gun", "Health Upgrade" });
		save.EquipmentLoad = 4;
		save.EquippedWeapon = "Spread Gun";
		save.EquippedUpgrades.Add("Health Upgrade");
		StartLevel(save);

		LevelScene.Fight(() => Player.Instance != null && Player.Instance.AttackAction.Weapon != null);

		Assert.Equal("Spread Gun", Player.Instance.AttackAction.Weapon.Id);
		Assert.Equal(13, Player.Instance.Health.Max);
	}

	[Fact]
	public void PauseKeyPausesTheLevelAndResumeGoesOn()
	{
		StartLevel(TestWorld.Boot());
		LevelScene.Run(() => Player.Instance != null);
		var options = Object.FindObjectOfType<OptionsUI>();

		TestWorld.Press(Key.P);
		Assert.True(Game.Instance.Paused);
		Assert.True(options.IsShowing);
		var selected = Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<LocalizedTextUI>();
		Assert.Equal("campaign_level_menu_back", selected.Key);

		TestWorld.Press(Key.Return);
		Assert.False(Game.Instance.Paused);
		Assert.False(options.IsShowing);
	}

	/// <summary>
	/// Wave 1 spawns at "Right", wave 2 at "Left"; the line counted "many" spawns nothing.
	/// </summary>
	[Fact]
	public void ScriptSpawnsItsWavesAtTheNamedPointsAndSetsValues()
	{
		TestWorld.Boot();
		CampaignLevel level = null;
		TestWorld.Scene("Inferno 1", () => level = LevelScene.Campaign(
			"SET SubSpawnDelay 50\nWAVE START\nSkull 1 random SP:Right\nWAVE END\n" +
			"WAVE START\nSkull many random SP:Left\nSkull 1 random SP:Left\nWAVE END"));
		TestWorld.Load("Inferno 1");
		var killed = new List<float>();

		LevelScene.Fight(() => level.Interpreter.CurrentWave == 2, killed: e => killed.Add(e.transform.position.x));

		Assert.Equal(new[] { 0.3f, 0f }, killed);
		Assert.Equal(0.05f, level.Interpreter.SubSpawnDelay);
	}
}
