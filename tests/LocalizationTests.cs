/*
 * Checks that the localization manager returns the shipped English text for a key, fills $0/$1
 * argument places, updates a LocalizedTextUI label when the language switches, and shows a tip of
 * the requested category during a scene load unless the options turn tips off. Each test boots a
 * fresh game through Start, which resets the test world, starts the boot and runs one engine frame
 * before returning the game's manager.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	/// <summary>
	/// The text of key in the string table that ships with the game, read straight from the file.
	/// </summary>
	static string FromFile(string key)
	{
		var file = Path.Combine(AppContext.BaseDirectory, "Data", "Localization", "English.txt");
		// Single throws unless exactly one line starts with the key. The tab after the key keeps a
		// shorter key such as "chapter_lab" from matching "chapter_labs". Column 1 of the split
		// line is the text.
		return File.ReadLines(file).Single(d => d.StartsWith(key + "\t")).Split('\t')[1];
	}

	static LocalizationManager Start()
	{
		TestWorld.Reset();
		Boot.Start();
		EngineHost.Frame();
		return Game.Instance.LocalizationManager;
	}

	[Fact]
	public void KeyGivesItsTextFromTheFile()
	{
		var localization = Start();

		Assert.Equal(FromFile("loading_progress"), localization.GetString("loading_progress"));
	}

	[Fact]
	public void ArgumentsFillTheirPlaces()
	{
		var localization = Start();

		// As the binding screen reports a rebind: $0 the action, $1 the binding.
		Assert.Equal("Jump is now bound to Space", localization.GetString("options_bind_success", "Jump", "Space"));
	}

	[Fact]
	public void LocalizedTextShowsItsKeyAgainWhenTheLanguageChanges()
	{
		var localization = Start();
		// The added language uses the same key, tab, text line layout as the shipped file.
		localization.Languages["Test"] = new TextAsset("chapter_labs\tLaboratories\n");
		var label = new GameObject("Label").AddComponent<TextMeshProUGUI>();
		label.gameObject.AddComponent<LocalizedTextUI>().Key = "chapter_labs";
		EngineHost.Frame();
		Assert.Equal(FromFile("chapter_labs"), label.text);

		localization.SetLanguage("Test");
		Assert.Equal("Laboratories", label.text);
	}

	[Fact]
	public void LoadingShowsATipOfTheAskedCategory()
	{
		Start();
		var tips = new[] { FromFile("tip_campaign_1"), FromFile("tip_campaign_2") };

		Game.Instance.FadeThenLoadScene("Map", "campaign");
		// Frames run until the tip text is non-empty, for at most 60 frames.
		for (int i = 0; i < 60 && Game.Instance.TipText.text == ""; i++)
		{
			EngineHost.Frame();
		}

		Assert.Contains(Game.Instance.TipText.text, tips);
	}

	[Fact]
	public void NoTipWhenTheOptionsTurnTipsOff()
	{
		Start();
		StoreManager.Load("Options", (store, e) => ((Options)store).ShowTips = false);

		Game.Instance.FadeThenLoadScene("Map", "campaign");
		// This runs as many frames as the tip wait above, so an empty text means no tip appeared
		// in that span.
		EngineHost.Frames(60);

		Assert.Equal("", Game.Instance.TipText.text);
	}
}
