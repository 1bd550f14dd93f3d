using InControl;
using Steamworks;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuPostsTheSavesAchievementsAndPauseTogglesThePatchNotes()
	{
		var save = TestWorld.Boot();
		save.GetOrCreateSaveData("Inferno Boss").Cleared = true;
		save.AccumulatedGems = 10000;
		save.Save();
		TestWorld.Load("Menu");

		SteamUserStats.GetAchievement("beat_the_game", out bool beaten);
		SteamUserStats.GetAchievement("unlock_wizard", out bool wizard);
		Assert.True(beaten);
		Assert.True(wizard);

		var notes = Object.FindObjectOfType<MenuScreenUI>().PatchNotesCanvasGroup;
		TestWorld.Press(Key.P, 60);
		Assert.True(notes.alpha > 0.9f);
		TestWorld.Press(Key.P, 60);
		Assert.True(notes.alpha < 0.1f);
	}

	[Fact]
	public void OptionsKeepVolumeAndTipsAndClearTheSaveOnlyOnConfirm()
	{
		var save = TestWorld.Boot();
		save.Gems = 500;
		save.Save();
		var mixer = Mixer();
		TestWorld.Load("Menu");
		MoveTo(Key.DownArrow, "Options");
		TestWorld.Press(Key.Return, 10);

		MoveTo(Key.DownArrow, "options_audio");
		TestWorld.Press(Key.RightArrow);
		Assert.Equal("options_master_volume", Selected());
		// Its first choice: muted.
		TestWorld.Press(Key.RightArrow);
		TestWorld.Press(Key.Return);
		TestWorld.Press(Key.LeftArrow);
		TestWorld.Press(Key.LeftArrow);
		MoveTo(Key.UpArrow, "options_gameplay");
		TestWorld.Press(Key.RightArrow);
		MoveTo(Key.DownArrow, "options_show_tips");
		TestWorld.Press(Key.Return);

		Assert.Equal(0f, Stored.Options().MasterVolume);
		Assert.False(Stored.Options().ShowTips);
		mixer.GetFloat("MasterVolume", out float db);
		Assert.Equal(-128f, db);

		TestWorld.Press(Key.LeftArrow);
		MoveTo(Key.DownArrow, "options_clear_save");
		TestWorld.Press(Key.Return);
		Assert.Equal(500, Stored.Save().Gems);
		// The confirm button beside it.
		TestWorld.Press(Key.RightArrow);
		TestWorld.Press(Key.Return);
		TestWorld.WaitForScene("Menu");
		Assert.Equal(0, Stored.Save().Gems);
	}

	/// <summary>
	/// At a frame rate below the physics rate, two physics steps run in the frame of the press:
	/// one Back from a setting still goes back only to its group.
	/// </summary>
	[Fact]
	public void OneBackGoesBackOneLevelWhenTwoPhysicsStepsRunInItsFrame()
	{
		TestWorld.Boot();
		TestWorld.Load("Menu");
		// Opened as the menu's Options button opens them.
		Object.FindObjectOfType<OptionsUI>().ShowOptions();
		EngineHost.Frames(10);
		MoveTo(Key.DownArrow, "options_audio");
		TestWorld.Press(Key.RightArrow);
		Assert.Equal("options_master_volume", Selected());
		Time.fixedDeltaTime = 1f / 120;

		TestWorld.Press(Key.Escape);

		Assert.Equal("options_audio", Selected());
	}

	[Fact]
	public void ControllerRowsAreUsableOnlyWhileTheControllerIsEnabled()
	{
		TestWorld.Boot();
		TestWorld.Load("Menu");
		MoveTo(Key.DownArrow, "Options");
		TestWorld.Press(Key.Return, 10);
		MoveTo(Key.DownArrow, "options_controls");
		TestWorld.Press(Key.RightArrow);
		MoveTo(Key.DownArrow, "options_controls_controller");
		TestWorld.Press(Key.RightArrow);
		Assert.Equal("options_controls_controller_enable", Selected());
		var rows = Game.Instance.EventSystem.currentSelectedGameObject.transform.parent.GetComponentsInChildren<HActionBindingUI>();
		Assert.Equal(5, rows.Length);

		TestWorld.Press(Key.Return);
		Assert.All(rows, r => Assert.False(r.Button.interactable));
		// A disabled row still holds the selection, so the keys move on from it.
		TestWorld.Press(Key.DownArrow);
		Assert.NotNull(Selected());
		TestWorld.Press(Key.UpArrow);
		Assert.Equal("options_controls_controller_enable", Selected());
		TestWorld.Press(Key.Return);
		Assert.All(rows, r => Assert.True(r.Button.interactable));
	}

	[Fact]
	public void InstructionsListEachActionsKeysAndFollowARebinding()
	{
		TestWorld.Boot();
		OptionsUI options = null;
		TestWorld.Scene("Instructions", () =>
		{
			var ui = new GameObject("Instructions", typeof(RectTransform)).AddComponent<InstructionsUI>();
			ui.KeyboardBindings = ui.gameObject.AddComponent<Text>();
			options = Boot.Options(null, Object.FindObjectOfType<HierarchyRepository>());
		});
		TestWorld.Load("Instructions");
		var text = Object.FindObjectOfType<InstructionsUI>().KeyboardBindings;
		Assert.Contains("[Left]</color> LeftArrow, A\n", text.text);
		Assert.Contains("[Jump]</color> Space\n", text.text);

		// Rebinds Jump to H in the options, opened as the scene's button would open them.
		options.ShowOptions();
		EngineHost.Frames(10);
		MoveTo(Key.DownArrow, "options_controls");
		TestWorld.Press(Key.RightArrow);
		TestWorld.Press(Key.RightArrow);
		MoveTo(Key.DownArrow, "player_action_jump");
		TestWorld.Press(Key.Return);
		TestWorld.Press(Key.H);
		TestWorld.Press(Key.LeftArrow);
		TestWorld.Press(Key.LeftArrow);
		MoveTo(Key.UpArrow, "options_back");
		TestWorld.Press(Key.Return);

		Assert.Contains("[Jump]</color> H\n", text.text);
	}

	/// <summary>
	/// The mixer that the persistent AudioMixerManager drives.
	/// </summary>
	static AudioMixer Mixer()
	{
		var go = new GameObject("Audio Mixer Manager");
		go.SetActive(false);
		go.transform.SetParent(Game.Instance.transform);
		var manager = go.AddComponent<AudioMixerManager>();
		manager.Mixer = new AudioMixer();
		go.SetActive(true);
		return manager.Mixer;
	}

	/// <summary>
	/// The selected object's text key, or its name when it has none.
	/// </summary>
	static string Selected()
	{
		var selected = Game.Instance.EventSystem.currentSelectedGameObject;
		if (selected == null) return null;
		var text = selected.GetComponent<LocalizedTextUI>();
		return text != null ? text.Key : selected.name;
	}

	/// <summary>
	/// Presses key until the item named id (text key or object name) is selected.
	/// </summary>
	static void MoveTo(Key key, string id)
	{
		for (int i = 0; i < 20 && Selected() != id; i++)
		{
			TestWorld.Press(key);
		}
		Assert.Equal(id, Selected());
	}
}
