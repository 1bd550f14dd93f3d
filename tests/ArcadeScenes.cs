using System;
using System.Collections.Generic;
using Chronos;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arcade scenes as the engine would load them, each holding what its root controller reads:
/// "Character Selection" (the characters with their slides, icons and unlock list) and
/// "Roguelite" (the characters again, the equippables, the player, a wave level and a
/// side-scrolling level, the level-up and death screens). Prefabs are kept under an inactive
/// object, so that only their copies come alive.
/// </summary>
public static class ArcadeScenes
{
	/// <summary>
	/// From now on the two scenes are built when they load.
	/// </summary>
	public static void Register()
	{
		TestWorld.Scene("Character Selection", CharacterSelection);
		TestWorld.Scene("Roguelite", Roguelite);
	}

	/// <summary>
	/// Boots on a save whose selected character is Nova, and loads the arcade run as the character
	/// screen does; change, if given, alters the "Roguelite" scene as it is built, before it starts.
	/// </summary>
	public static RogueliteGame StartRun(Action<RogueliteGame> change = null)
	{
		var save = TestWorld.Boot();
		save.SelectedCharacter = "Nova";
		Register();
		if (change != null)
		{
			TestWorld.Scene("Roguelite", () =>
			{
				Roguelite();
				change(UnityEngine.Object.FindObjectOfType<RogueliteGame>());
			});
		}
		TestWorld.Load("Roguelite");
		return UnityEngine.Object.FindObjectOfType<RogueliteGame>();
	}

	/// <summary>
	/// Runs frames until done holds; fails after the seconds have passed.
	/// </summary>
	public static void RunUntil(Func<bool> done, string what, float seconds = 50)
	{
		LevelScene.Run(done, seconds);
		if (!done())
		{
			throw new TimeoutException(what + " did not happen");
		}
	}

	/// <summary>
	/// Waits for the wave's enemy and kills it.
	/// </summary>
	public static void ClearWave(RogueliteGame game)
	{
		var level = game.CurrentLevel;
		RunUntil(() => level.LiveEnemyCount > 0, "the wave's spawn");
		foreach (var enemy in level.Enemies.ToArray())
		{
			LevelScene.Kill(enemy.HitArea);
		}
	}

	/// <summary>
	/// Nova, free, starting with the Spread Gun and a Health Upgrade; the Wizard, locked until 1000
	/// gems.
	/// </summary>
	static Character[] Characters(EquippableManager items)
	{
		var nova = new GameObject("Nova").AddComponent<Character>();
		nova.Id = "character_nova";
		nova.Equipment.Add(items.Equippables.Find(e => e.Id == "Spread Gun"));
		nova.Equipment.Add(items.Equippables.Find(e => e.Id == "Health Upgrade"));
		var wizard = new GameObject("Wizard").AddComponent<Character>();
		wizard.Id = "character_wizard";
		var unlock = wizard.gameObject.AddComponent<MetaUnlockable>();
		unlock.Key = "character_wizard";
		unlock.DisplayName = "Wizard";
		unlock.Threshold = 1000;
		return new[] { nova, wizard };
	}

	static void CharacterSelection()
	{
		var characters = Characters(LevelScene.Equippables(null));
		var prefabs = LevelScene.Prefabs();
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.SetActive(false);
		canvas.AddComponent<Canvas>();
		var screen = canvas.AddComponent<CharacterSelectionScreenUI>();
		screen.Characters = characters;
		screen.CanvasGroup = canvas.AddComponent<CanvasGroup>();
		screen.Selected = Boot.Child(canvas.transform, "Selected");
		screen.SlideRoot = (RectTransform)Boot.Child(canvas.transform, "Slides").transform;
		screen.IconRoot = (RectTransform)Boot.Child(canvas.transform, "Icons").transform;
		screen.ControlsText = Boot.Add<TextMeshProUGUI>(canvas.transform, "Controls");

		var slide = Boot.Add<CharacterSlideUI>(prefabs, "Slide");
		var s = slide.transform;
		slide.Animator = slide.gameObject.AddComponent<Animator>();
		slide.Portrait = Boot.Add<Image>(s, "Portrait");
		slide.Name = Boot.Add<TextMeshProUGUI>(s, "Name");
		slide.Description = Boot.Add<TextMeshProUGUI>(s, "Description");
		slide.LockedTransform = Boot.Child(s, "Locked");
		slide.LockThresholdText = Boot.Add<TextMeshProUGUI>(slide.LockedTransform.transform, "Threshold");
		slide.EquipmentIcons = Boot.Child(s, "Equipment").transform;
		slide.IconPrefab = Boot.Add<UpgradeButtonUI>(prefabs, "Equipment Icon");
		slide.IconPrefab.Icon = slide.IconPrefab.gameObject.AddComponent<Image>();
		screen.SlidePrefab = slide;
		screen.IconPrefab = Boot.Add<CharacterIconUI>(prefabs, "Icon");
		screen.IconPrefab.Animator = screen.IconPrefab.gameObject.AddComponent<Animator>();
		screen.IconPrefab.Icon = screen.IconPrefab.gameObject.AddComponent<Image>();

		var unlocks = Boot.Add<UnlockProgressionUI>(canvas.transform, "Unlocks");
		screen.UnlockProgressionUI = unlocks;
		unlocks.CanvasGroup = unlocks.gameObject.AddComponent<CanvasGroup>();
		unlocks.Timeline = unlocks.gameObject.AddComponent<Timeline>();
		unlocks.TitleText = Boot.Add<TextMeshProUGUI>(unlocks.transform, "Title");
		unlocks.Scroll = (RectTransform)Boot.Child(unlocks.transform, "Scroll").transform;
		var row = Boot.Add<UnlockItemUI>(prefabs, "Unlock");
		row.Selectable = row.gameObject.AddComponent<Button>();
		row.Icon = Boot.Add<Image>(row.transform, "Icon");
		row.LockIcon = Boot.Add<Image>(row.transform, "Lock");
		row.TitleText = Boot.Add<TextMeshProUGUI>(row.transform, "Title");
		row.DescriptionText = Boot.Add<TextMeshProUGUI>(row.transform, "Description");
		unlocks.UnlockItemUI = row;
		canvas.SetActive(true);
	}

	static void Roguelite()
	{
		Characters(LevelScene.Equippables(null));
		var prefabs = LevelScene.Prefabs();
		var root = new GameObject("Roguelite", typeof(RectTransform));
		root.SetActive(false);
		root.AddComponent<Canvas>();
		var game = root.AddComponent<RogueliteGame>();
		game.Timeline = root.AddComponent<Timeline>();
		game.RandomizeSeed = false;
		game.Seed = 1;
		game.Player = PlayerBuilder.Build(Vector3.zero);
		game.Player.AnimatorEffects = game.Player.gameObject.AddComponent<Animator>();

		var effect = Boot.Add<PoolObject>(prefabs, "Spawn Effect");
		var enemy = LevelScene.Enemy(prefabs, "Enemy");
		game.Levels = new List<RogueliteLevel> { WaveLevel(root.transform, prefabs, effect, enemy), SideScrollingLevel(root.transform, prefabs, effect) };

		game.OptionsUI = LevelScene.Options(prefabs).GetComponentInChildren<OptionsUI>(true);

		var experience = Boot.Child(root.transform, "Experience");
		game.ExperienceAnimator = experience.AddComponent<Animator>();
		game.ExperienceCanvasGroup = experience.AddComponent<CanvasGroup>();
		game.ExperienceSlider = Boot.Add<Slider>(experience.transform, "Slider");
		game.ExperienceTitleText = Boot.Add<TextMeshProUGUI>(experience.transform, "Title");
		game.ExperienceProgressText = Boot.Add<TextMeshProUGUI>(experience.transform, "Progress");

		game.LevelUpUI = LevelUp(root.transform, prefabs);
		game.DeathScreenUI = DeathScreen(root.transform, prefabs, "");

		var background = Boot.Add<BackgroundTextUI>(root.transform, "Background Text");
		background.CurrencyText = Boot.Add<Text>(background.transform, "Currency");
		background.HighscoreText = Boot.Add<Text>(background.transform, "Highscore");
		background.CurrencyOutline = background.CurrencyText.gameObject.AddComponent<Outline>();
		root.SetActive(true);
	}

	/// <summary>
	/// A wave level of one wave of one enemy, on an arena that Level1 generates from a ground, a
	/// platform and a spawn point piece.
	/// </summary>
	static RogueliteLevel WaveLevel(Transform root, Transform prefabs, PoolObject effect, PoolObject enemy)
	{
		var go = Boot.Child(root, "Waves");
		var level = go.AddComponent<RogueliteLevelWaves>();
		level.AreaText = "boneyard";
		level.LevelText = "1";
		level.WaveCount = 1;
		level.StartBudget = 1;
		level.Timeline = go.AddComponent<Timeline>();
		level.SpawnEffect = go.AddComponent<ObjectPoolClient>();
		level.SpawnEffect.Prefab = effect;
		Bounds(go, new Vector3(0, 8), new Vector3(0, 5), new Vector3(0, 7));

		var generator = go.AddComponent<Level1>();
		var ground = Piece(prefabs, "Ground", new Vector3(0, -0.5f), new Vector3(3, 1), true);
		generator.GroundPieces = new List<Piece> { ground };
		generator.GroundPiecesObstacles = new List<Piece> { ground };
		var platform = Piece(prefabs, "Platform", Vector3.zero, new Vector3(3, 0.5f), true);
		generator.Platforms = new List<Piece> { platform };
		generator.PlatformsObstacles = new List<Piece> { platform };
		var spawn = Piece(prefabs, "Spawn Point", new Vector3(0, 0.5f), new Vector3(3, 3), false);
		spawn.gameObject.AddComponent<SpawnPoint>();
		generator.SpawnPoints = new List<Piece> { spawn };
		level.LevelGenerator = generator;

		level.SpawnGroupManager = Boot.Child(go.transform, "Spawn Groups").AddComponent<SpawnGroupManager>();
		var group = Boot.Child(level.SpawnGroupManager.transform, "Group").AddComponent<SpawnGroup>();
		var single = group.gameObject.AddComponent<SpawnSingle>();
		single.Group = group;
		single.Prefab = enemy;
		return level;
	}

	/// <summary>
	/// A side-scrolling level without enemies, of three sections between a start, reward and end
	/// piece, the end piece holding the exit.
	/// </summary>
	static RogueliteLevel SideScrollingLevel(Transform root, Transform prefabs, PoolObject effect)
	{
		var go = Boot.Child(root, "Side Scrolling");
		var level = go.AddComponent<RogueliteLevelSideScrolling>();
		level.AreaText = "factory";
		level.LevelText = "2";
		level.Timeline = go.AddComponent<Timeline>();
		level.SpawnEffect = go.AddComponent<ObjectPoolClient>();
		level.SpawnEffect.Prefab = effect;
		level.SpawnGroupManager = Boot.Child(go.transform, "Spawn Groups").AddComponent<SpawnGroupManager>();
		Bounds(go, new Vector3(45, 8), new Vector3(45, 5), new Vector3(45, 7));

		var generator = go.AddComponent<SideScrollingLevel>();
		generator.StartPieces = new List<Piece> { Piece(prefabs, "Start", new Vector3(0, -0.5f), new Vector3(6, 1), true) };
		generator.RewardPieces = new List<Piece> { Piece(prefabs, "Reward", new Vector3(0, -0.5f), new Vector3(6, 1), true) };
		var end = Piece(prefabs, "End", new Vector3(0, -0.5f), new Vector3(6, 1), true);
		var exit = Boot.Child(end.transform, "Exit");
		var area = exit.AddComponent<BoxCollider2D>();
		area.isTrigger = true;
		area.size = new Vector2(1, 4);
		exit.AddComponent<TriggerArea>();
		generator.EndPieces = new List<Piece> { end };
		generator.GroundPieces = new List<Piece> { Piece(prefabs, "Floor", new Vector3(0, -0.5f), new Vector3(3, 1), true) };
		generator.CeilingPieces = new List<Piece> { Piece(prefabs, "Ceiling", new Vector3(0, 0.5f), new Vector3(3, 1), true) };
		level.LevelGenerator = generator;
		return level;
	}

	/// <summary>
	/// The level's bounds: the level, the platforms band and the spawn band (the level sets their
	/// widths from the camera's as it activates).
	/// </summary>
	static void Bounds(GameObject level, Vector3 center, Vector3 platforms, Vector3 spawns)
	{
		var bounds = level.AddComponent<LevelBounds>();
		bounds.Camera = bounds.Level = new Bounds(center, new Vector3(30, 20));
		bounds.Platforms = new Bounds(platforms, new Vector3(28, 8));
		bounds.SpawnPoints = new Bounds(spawns, new Vector3(28, 12));
	}

	/// <summary>
	/// A piece whose Bounds, relative to its position, are given; solid pieces have a collider of
	/// that box.
	/// </summary>
	public static Piece Piece(Transform prefabs, string name, Vector3 center, Vector3 size, bool solid)
	{
		var piece = Boot.Add<Piece>(prefabs, name);
		piece.Bounds = new Bounds(center, size);
		if (solid)
		{
			var box = piece.gameObject.AddComponent<BoxCollider2D>();
			box.offset = center;
			box.size = size;
		}
		return piece;
	}

	/// <summary>
	/// The level-up panel: its offers in a row with the reroll button last. The offer buttons and
	/// the reroll button call the panel as the inspector wires them.
	/// </summary>
	static LevelUpUI LevelUp(Transform root, Transform prefabs)
	{
		var ui = Boot.Add<LevelUpUI>(root, "Level Up");
		ui.gameObject.SetActive(false);
		ui.Animator = ui.gameObject.AddComponent<Animator>();
		ui.DenyInterval = new Interval { Length = 0.5f };
		ui.SelectClip = Boot.Clip("Select");
		ui.NameText = Boot.Add<TextMeshProUGUI>(ui.transform, "Name");
		ui.DescriptionText = Boot.Add<TextMeshProUGUI>(ui.transform, "Description");
		ui.Options = Boot.Add<HorizontalLayoutGroup>(ui.transform, "Options");
		ui.RerollButton = Boot.Add<Button>(ui.Options.transform, "Reroll");
		ui.RerollButton.onClick.AddListener(ui.DoReroll);
		ui.RerollImage = ui.RerollButton.gameObject.AddComponent<Image>();
		ui.RerollText = Boot.Add<TextMeshProUGUI>(ui.RerollButton.transform, "Cost");
		ui.ButtonPrefab = Boot.Add<UpgradeButtonUI>(prefabs, "Offer");
		ui.ButtonPrefab.Icon = ui.ButtonPrefab.gameObject.AddComponent<Image>();
		ui.ButtonPrefab.gameObject.AddComponent<Button>();
		ui.ButtonPrefab.gameObject.AddComponent<ClickSelectsUpgrade>();
		return ui;
	}

	/// <summary>
	/// The offer button's click as its prefab's inspector wires it, to UpgradeButtonUI.DoSelectUpgrade:
	/// a component, so that every copy is wired.
	/// </summary>
	class ClickSelectsUpgrade : MonoBehaviour
	{
		void Awake()
		{
			GetComponent<Button>().onClick.AddListener(GetComponent<UpgradeButtonUI>().DoSelectUpgrade);
		}
	}

	/// <summary>
	/// The death screen, hidden, with its progress bar, the online opt-in and the board.
	/// </summary>
	public static DeathScreenUI DeathScreen(Transform root, Transform prefabs, string leaderboardName)
	{
		var ui = Boot.Add<DeathScreenUI>(root, "Death Screen");
		var t = ui.transform;
		ui.gameObject.SetActive(false);
		ui.CanvasGroup = ui.gameObject.AddComponent<CanvasGroup>();
		ui.LevelText = Boot.Add<TextMeshProUGUI>(t, "Level");
		ui.ScoreText = Boot.Add<TextMeshProUGUI>(t, "Score");
		ui.CharacterText = Boot.Add<TextMeshProUGUI>(t, "Character");
		ui.CharacterText.gameObject.AddComponent<LocalizedTextUI>();
		ui.ObjectiveTitle = Boot.Add<TextMeshProUGUI>(t, "Objective");
		ui.ObjectiveProgress = Boot.Add<TextMeshProUGUI>(t, "Progress");
		ui.ObjectiveSlider = Boot.Add<Slider>(t, "Slider");
		ui.ObjectiveSlider.fillRect = (RectTransform)Boot.Child(Boot.Child(ui.ObjectiveSlider.transform, "Fill Area").transform, "Fill").transform;
		ui.OldFill = (RectTransform)Boot.Child(ui.ObjectiveSlider.transform, "Old Fill").transform;
		ui.UnlockMarker = (RectTransform)Boot.Child(ui.ObjectiveSlider.transform, "Marker").transform;
		ui.RestartButton = Boot.Add<Button>(t, "Restart");
		ui.ConfirmOnlineLeaderboardsButton = Boot.Add<Button>(t, "Online");

		var board = Boot.Add<LeaderboardUI>(t, "Leaderboard");
		board.LeaderboardName = leaderboardName;
		board.Animator = board.gameObject.AddComponent<Animator>();
		board.EntriesCanvasGroup = board.gameObject.AddComponent<CanvasGroup>();
		board.Entries = (RectTransform)Boot.Child(board.transform, "Entries").transform;
		board.Loading = Boot.Add<TextMeshProUGUI>(board.transform, "Loading");
		board.Submitting = Boot.Add<TextMeshProUGUI>(board.transform, "Submitting");
		board.TitleText = Boot.Add<TextMeshProUGUI>(board.transform, "Title");
		var entry = Boot.Add<LeaderboardEntryUI>(prefabs, "Entry");
		entry.Background = entry.gameObject.AddComponent<Image>();
		entry.Rank = Boot.Add<Text>(entry.transform, "Rank");
		entry.Name = Boot.Add<TextMeshProUGUI>(entry.transform, "Name");
		entry.Score = Boot.Add<Text>(entry.transform, "Score");
		board.EntryPrefab = entry;
		ui.LeaderboardUI = board;
		return ui;
	}
}
