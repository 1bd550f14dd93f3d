using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Boots the game, as a start of the program would, and gives the Save store it loaded.
	/// </summary>
	static Save StartGame()
	{
		Boot.Start();
		EngineHost.Frame();
		return TestWorld.LoadSave();
	}

	/// <summary>
	/// The program stops (every object gone) and starts again on the same files.
	/// </summary>
	static Save Restart()
	{
		EngineHost.Reset();
		return StartGame();
	}

	[Fact]
	public void SaveSurvivesARestart()
	{
		TestWorld.Reset();
		Game.SaveSlot = 0;
		var save = StartGame();
		save.Gems = 120;
		save.EquippedWeapon = "Spread Gun";
		save.Bought.Add("Slot 1");
		save.GetOrCreateSaveData("Boneyard 1").Cleared = true;
		save.GetOrCreateHighscoreData("Arcade").Score = 900;
		save.Save();

		var loaded = Restart();
		Assert.NotSame(save, loaded);
		Assert.Equal(120, loaded.Gems);
		Assert.Equal("Spread Gun", loaded.EquippedWeapon);
		Assert.Equal(new List<string> { "Blaster", "Nova", "Slot 1" }, loaded.Bought);
		Assert.True(loaded.GetOrCreateSaveData("Boneyard 1").Cleared);
		Assert.Equal(900, loaded.GetOrCreateHighscoreData("Arcade").Score);
		// A record asked for the first time starts blank and is kept.
		Assert.False(loaded.GetOrCreateSaveData("Factory 1").Cleared);
		Assert.Same(loaded.GetOrCreateHighscoreData("Bounce"), loaded.GetOrCreateHighscoreData("Bounce"));
	}

	[Fact]
	public void SaveSlotsKeepApart()
	{
		TestWorld.Reset();
		Game.SaveSlot = 0;
		var save = StartGame();
		save.Gems = 10;
		save.Save();

		Game.Instance.SetSaveSlot(1, (s, e) => { });
		Assert.Equal(1, Game.SaveSlot);
		// Reloaded in place: whoever holds the store sees the new slot.
		Assert.Equal(0, save.Gems);
		save.Gems = 20;
		save.Save();

		Game.Instance.SetSaveSlot(0, (s, e) => { });
		Assert.Equal(10, save.Gems);
		Game.SaveSlot = 1;
		Assert.Equal(20, Restart().Gems);
		Game.SaveSlot = 0;
	}

	[Fact]
	public void ClearBringsBackTheDefaults()
	{
		TestWorld.Reset();
		Game.SaveSlot = 0;
		var save = StartGame();
		save.Gems = 50;
		save.EquippedWeapon = "Spread Gun";
		save.Bought.Add("Slot 1");
		save.Save();

		// As the options screen clears the save.
		save.Clear((s, e) => StoreManager.ResetStoreAfterClear(s.GetName()));
		Assert.Equal(0, save.Gems);
		Assert.Equal("Blaster", save.EquippedWeapon);
		Assert.Equal(new List<string> { "Blaster", "Nova" }, save.Bought);
		var loaded = Restart();
		Assert.Equal(0, loaded.Gems);
		Assert.Equal(new List<string> { "Blaster", "Nova" }, loaded.Bought);
	}

	[Fact]
	public void BeforeSavingAndSavedComeAroundTheWrite()
	{
		TestWorld.Reset();
		StartGame();
		Options options = null;
		StoreManager.Load("Options", (s, e) => options = (Options)s);
		var events = new List<string>();
		// What the platform's storage holds at each event.
		bool Stored() => global::Stored.Options().ScreenShake == 0.5f;
		options.BeforeSaving += (s, e) => events.Add("before, stored " + Stored());
		options.Saved += (s, e) => events.Add("saved, stored " + Stored());

		options.ScreenShake = 0.5f;
		options.Save((s, e) => events.Add("callback"));
		Assert.Equal(new[] { "before, stored False", "saved, stored True", "callback" }, events);
	}
}
