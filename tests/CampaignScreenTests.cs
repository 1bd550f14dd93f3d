using System.Collections.Generic;
using System.Linq;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CampaignScreenTests
{
	/// <summary>
	/// The "Map" scene: the map screen with one level button prefab for every type, a colour
	/// scheme and a background per chapter, and the objective row prefab.
	/// </summary>
	internal static void BuildMap()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		var map = Boot.Add<MapScreenUI>(canvas.transform, "Map");
		var m = map.transform;
		map.Levels = Game.Instance.Levels;
		map.CanvasGroup = map.gameObject.AddComponent<CanvasGroup>();
		map.Scroll = Boot.Child(m, "Scroll").transform;
		map.MapScroll = map.Scroll.gameObject.AddComponent<MapScroll>();
		map.ChapterText = Boot.Add<TextMeshProUGUI>(m, "Chapter");
		map.LevelText = Boot.Add<TextMeshProUGUI>(m, "Level");
		map.CurrencyText = Boot.Add<Text>(m, "Gems");
		map.Objectives = Boot.Add<CanvasGroup>(m, "Objectives");
		map.Backgrounds = new Dictionary<string, SpriteRenderer>();
		foreach (var chapter in new[] { "Boneyard", "Factory", "Pusworks", "Labs", "Inferno" })
		{
			Boot.Add<ColorScheme>(m, chapter).Name = chapter;
			map.Backgrounds[chapter] = Boot.Add<SpriteRenderer>(m, chapter + " Background");
		}

		var prefabs = LevelScene.Prefabs();
		map.ObjectivePrefab = Boot.Add<CanvasGroup>(prefabs, "Objective");
		map.ObjectivePrefab.gameObject.AddComponent<TextMeshProUGUI>();
		Boot.Add<Image>(map.ObjectivePrefab.transform, "Icon");
		var button = Boot.Add<LevelButtonUI>(prefabs, "Level Button");
		var b = button.transform;
		button.Button = button.gameObject.AddComponent<Button>();
		button.Image = button.gameObject.AddComponent<Image>();
		button.gameObject.AddComponent<Animator>();
		button.PresentEffect = Boot.Child(prefabs, "Present Effect").transform;
		button.ConnectionImageUp = Boot.Add<Image>(b, "Up");
		button.ConnectionImageDown = Boot.Add<Image>(b, "Down");
		button.ConnectionImageLeft = Boot.Add<Image>(b, "Left");
		button.ConnectionImageRight = Boot.Add<Image>(b, "Right");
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
		Assert.Equal("Tutorial", Stored.Save().CurrentLevel);

		// A cleared chapter boss opens the next chapter's boss.
		save.GetOrCreateSaveData("Boneyard Boss").Cleared = true;
		TestWorld.Load("Map");
		var buttons = Object.FindObjectsOfType<LevelButtonUI>();
		Assert.True(buttons.Single(b => b.name == "Factory Boss").Button.interactable);
		Assert.False(buttons.Single(b => b.name == "Pusworks Boss").Button.interactable);
	}

	/// <summary>
	/// The "Equip" scene: the equipment screen with its item, title, row and notch prefabs, and
	/// the items in their manager.
	/// </summary>
	static void BuildEquip()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		LevelScene.Equippables(canvas.transform);
		var screen = Boot.Add<EquipmentScreen>(canvas.transform, "Equipment");
		var e = screen.transform;
		screen.Container = Boot.Add<ScrollingDiagonalContainerUI>(e, "Items");
		screen.LoadBar = Boot.Add<ScrollingDiagonalContainerUI>(e, "Load");
		screen.LoadText = Boot.Add<Text>(e, "Load Text");
		screen.TooltipTitle = Boot.Add<TextMeshProUGUI>(e, "Title");
		screen.TooltipDescription = Boot.Add<TextMeshProUGUI>(e, "Description");
		screen.TooltipCost = Boot.Add<Text>(e, "Cost");
		screen.TooltipAnimator = screen.TooltipTitle.gameObject.AddComponent<Animator>();
		screen.PlayButton = Boot.Add<Button>(e, "Play");
		screen.PlayButton.onClick.AddListener(screen.SaveAndProceed);

		var prefabs = LevelScene.Prefabs();
		screen.Title = Boot.Add<TextMeshProUGUI>(prefabs, "Title");
		screen.Row = (RectTransform)Boot.Child(prefabs, "Row").transform;
		screen.LoadNotch = Boot.Add<Image>(prefabs, "Notch");
		var item = screen.ItemButton = Boot.Add<EquipItem>(prefabs, "Item");
		item.Button = item.gameObject.AddComponent<Button>();
		item.Image = item.gameObject.AddComponent<Image>();
		item.Text = Boot.Add<Text>(item.transform, "Cost");
		item.Border = Boot.Add<Image>(item.transform, "Border");
	}

	/// <summary>
	/// Selects the item's button and presses Ok, as the player picks an item.
	/// </summary>
	static void Choose(string item)
	{
		Game.Instance.EventSystem.SetSelectedGameObject(Object.FindObjectsOfType<EquipItem>().Single(i => i.name == item).gameObject);
		TestWorld.Press(Key.Return);
	}

	[Fact]
	public void EquipScreenChangesTheSavedLoadoutWithinTheLoad()
	{
		var save = TestWorld.Boot();
		save.Bought.AddRange(new[] { "Spread Gun", "Health Upgrade" });
		save.EquipmentLoad = 2;
		save.Save();
		TestWorld.Scene("Equip", BuildEquip);
		TestWorld.Load("Equip");

		Choose("Spread Gun");
		Assert.Equal("Spread Gun", save.EquippedWeapon);
		Choose("Health Upgrade");
		Assert.Empty(save.EquippedUpgrades);
		var notice = Game.Instance.LocalizationManager.GetString("equip_overburdened");
		Assert.Contains(Object.FindObjectsOfType<NotificationUI>(), n => n.Text.text == notice);
	}

	/// <summary>
	/// Boots on a save that bought the Spread Gun and loads the "Equip" scene as build makes it.
	/// </summary>
	static void LoadEquip(System.Action build)
	{
		var save = TestWorld.Boot();
		save.Bought.Add("Spread Gun");
		save.Save();
		TestWorld.Scene("Equip", build);
		TestWorld.Load("Equip");
	}

	/// <summary>
	/// At a frame rate below the physics rate, two physics steps run in the frame of the press:
	/// Back on an item still only goes back to Play, and the screen stays.
	/// </summary>
	[Fact]
	public void OneBackOnAnItemOnlyReturnsToPlayWhenTwoPhysicsStepsRunInItsFrame()
	{
		LoadEquip(BuildEquip);
		var screen = Object.FindObjectOfType<EquipmentScreen>();
		Game.Instance.EventSystem.SetSelectedGameObject(Object.FindObjectsOfType<EquipItem>().Single(i => i.name == "Spread Gun").gameObject);
		Time.fixedDeltaTime = 1f / 120;

		TestWorld.Press(Key.Escape);
		EngineHost.Frames(120);

		Assert.Same(screen.PlayButton.gameObject, Game.Instance.EventSystem.currentSelectedGameObject);
		Assert.Equal("Equip", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The "Equip" scene with its alternative root, the list of slot rows: the row prefab with its
	/// border and item holder, the item and title prefabs, and the items in their manager.
	/// </summary>
	static void BuildEquipSlots()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		LevelScene.Equippables(canvas.transform);
		var list = Boot.Add<EquipSlotList>(canvas.transform, "Slots");

		var prefabs = LevelScene.Prefabs();
		list.TitlePrefab = Boot.Add<Text>(prefabs, "Title");
		var slot = list.SlotPrefab = Boot.Add<EquipSlot>(prefabs, "Slot");
		slot.Border = slot.gameObject.AddComponent<Image>();
		slot.ItemTransform = Boot.Child(slot.transform, "Items").transform;
		var item = list.ItemPrefab = Boot.Add<EquipItem>(prefabs, "Item");
		item.Image = item.gameObject.AddComponent<Image>();
		item.Selectable = item.gameObject.AddComponent<Button>();
		// The rows link their items explicitly.
		var navigation = item.Selectable.navigation;
		navigation.mode = Navigation.Mode.Explicit;
		item.Selectable.navigation = navigation;
		item.Border = Boot.Add<Image>(item.transform, "Border");
	}

	/// <summary>
	/// On the slot rows, moving along the weapon row chooses the item moved to: it alone is
	/// marked equipped.
	/// </summary>
	[Fact]
	public void SlotRowsMarkOnlyTheChosenWeaponEquipped()
	{
		LoadEquip(BuildEquipSlots);
		var blaster = EquippableManager.GetByName("Blaster");
		var spreadGun = EquippableManager.GetByName("Spread Gun");
		Assert.True(blaster.IsEquipped);

		TestWorld.Press(Key.RightArrow);

		Assert.Equal("Spread Gun", Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<EquipItem>().Name);
		Assert.True(spreadGun.IsEquipped);
		Assert.False(blaster.IsEquipped);
	}

	/// <summary>
	/// At a frame rate below the physics rate, two physics steps run in the frame of the press:
	/// one Back on the slot rows loads the map once.
	/// </summary>
	[Fact]
	public void OneBackOnTheSlotRowsLoadsTheMapOnceWhenTwoPhysicsStepsRunInItsFrame()
	{
		LoadEquip(BuildEquipSlots);
		int loads = 0;
		SceneManager.sceneLoaded += (scene, mode) => loads += scene.name == "Map" ? 1 : 0;
		Time.fixedDeltaTime = 1f / 120;

		TestWorld.Press(Key.Escape);
		TestWorld.WaitForScene("Map");
		EngineHost.Frames(120);

		Assert.Equal(1, loads);
	}

	/// <summary>
	/// A new slot at the equip screen of the level chosen on the map: Play goes into the level
	/// with the starting weapon.
	/// </summary>
	[Fact]
	public void FreshSlotPlaysFromItsFirstEquipScreen()
	{
		var save = TestWorld.Boot();
		save.CurrentLevel = "Inferno 1";
		save.Save();
		TestWorld.Scene("Equip", BuildEquip);
		TestWorld.Scene("Inferno 1", () => LevelScene.Campaign(""));
		TestWorld.Load("Equip");

		TestWorld.Press(Key.Return);
		TestWorld.WaitForScene("Inferno 1");
		LevelScene.Run(() => Player.Instance != null && Player.Instance.AttackAction.Weapon != null);
		Assert.Equal("Blaster", Player.Instance.AttackAction.Weapon.Id);
	}
}
