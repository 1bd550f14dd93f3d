using System.Collections.Generic;
using System.Linq;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CampaignScreenTests
{
	/// <summary>
	/// The "Map" scene: the map screen with one level button prefab for every type, a colour
	/// scheme and a background per chapter, and the objective row prefab.
	/// </summary>
	static void BuildMap()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		var map = LevelScene.Add<MapScreenUI>(canvas.transform, "Map");
		var m = map.transform;
		map.Levels = Game.Instance.Levels;
		map.CanvasGroup = map.gameObject.AddComponent<CanvasGroup>();
		map.Scroll = LevelScene.Child(m, "Scroll").transform;
		map.MapScroll = map.Scroll.gameObject.AddComponent<MapScroll>();
		map.ChapterText = LevelScene.Add<TextMeshProUGUI>(m, "Chapter");
		map.LevelText = LevelScene.Add<TextMeshProUGUI>(m, "Level");
		map.CurrencyText = LevelScene.Add<Text>(m, "Gems");
		map.Objectives = LevelScene.Add<CanvasGroup>(m, "Objectives");
		map.Backgrounds = new Dictionary<string, SpriteRenderer>();
		foreach (var chapter in new[] { "Boneyard", "Inferno" })
		{
			LevelScene.Add<ColorScheme>(m, chapter).Name = chapter;
			map.Backgrounds[chapter] = LevelScene.Add<SpriteRenderer>(m, chapter + " Background");
		}

		var prefabs = LevelScene.Prefabs();
		map.ObjectivePrefab = LevelScene.Add<CanvasGroup>(prefabs, "Objective");
		map.ObjectivePrefab.gameObject.AddComponent<TextMeshProUGUI>();
		LevelScene.Add<Image>(map.ObjectivePrefab.transform, "Icon");
		var button = LevelScene.Add<LevelButtonUI>(prefabs, "Level Button");
		var b = button.transform;
		button.Button = button.gameObject.AddComponent<Button>();
		button.Image = button.gameObject.AddComponent<Image>();
		button.gameObject.AddComponent<Animator>();
		button.PresentEffect = LevelScene.Child(prefabs, "Present Effect").transform;
		button.ConnectionImageUp = LevelScene.Add<Image>(b, "Up");
		button.ConnectionImageDown = LevelScene.Add<Image>(b, "Down");
		button.ConnectionImageLeft = LevelScene.Add<Image>(b, "Left");
		button.ConnectionImageRight = LevelScene.Add<Image>(b, "Right");
		map.LevelButtonPrefab = map.ShopButtonPrefab = map.BossButtonPrefab = map.DummyButtonPrefab = button;
		map.EndlessButtonPrefab = map.GatewayButtonPrefab = map.TutorialButtonPrefab = button;
	}

	static string Selected => Game.Instance.EventSystem.currentSelectedGameObject.name;

	[Fact]
	public void MapMovesBetweenAvailableCellsAndOkEntersTheSelectedOne()
	{
		var save = TestWorld.Boot();
		save.GetOrCreateSaveData("Intro").Cleared = true;
		save.CurrentLevel = "Intro";
		save.Save();
		TestWorld.Scene("Map", BuildMap);
		TestWorld.Load("Map");
		Assert.Equal("Intro", Selected);

		TestWorld.Press(Key.RightArrow);
		Assert.Equal("Tutorial", Selected);
		// The shop is locked until the tutorial is cleared.
		TestWorld.Press(Key.RightArrow);
		Assert.Equal("Tutorial", Selected);

		TestWorld.Press(Key.Return);
		TestWorld.WaitForScene("Tutorial");
		Assert.Equal("Tutorial", LevelScene.Stored().CurrentLevel);
	}
}
