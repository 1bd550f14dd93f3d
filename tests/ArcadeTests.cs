using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ArcadeTests
{
	/// <summary>
	/// Selects the button and presses Ok on it.
	/// </summary>
	static void Choose(Component button)
	{
		Game.Instance.EventSystem.SetSelectedGameObject(button.gameObject);
		TestWorld.Press(Key.Return);
	}

	/// <summary>
	/// The character screen as the menu's Arcade button opens it: Ok on the locked Wizard only
	/// tells how far its unlock is; Ok on Nova saves her and starts the run, where the player holds
	/// her kit.
	/// </summary>
	[Fact]
	public void OkOnAnUnlockedCharacterStartsTheRunWithItsKit()
	{
		var save = TestWorld.Boot();
		save.AccumulatedGems = 120;
		ArcadeScenes.Register();
		TestWorld.Load("Character Selection");

		TestWorld.Press(Key.RightArrow);
		TestWorld.Press(Key.Return);
		EngineHost.Frames(60);
		Assert.Equal("Character Selection", SceneManager.GetActiveScene().name);
		Assert.Equal("", save.SelectedCharacter);
		var notice = Game.Instance.NotificationsUI.GetComponentsInChildren<NotificationUI>().Single();
		Assert.Contains("120/1000", notice.Text.text);

		TestWorld.Press(Key.LeftArrow);
		TestWorld.Press(Key.Return);
		TestWorld.WaitForScene("Roguelite");
		EngineHost.Frames(5);
		Assert.Equal("Nova", Stored.Save().SelectedCharacter);
		var player = Player.Instance;
		Assert.Equal("Spread Gun", player.AttackAction.Weapon.Id);
		Assert.Contains(player.EquippedItems, e => e.Id == "Health Upgrade");
		Assert.Equal(13, player.Health.Max);
	}

	/// <summary>
	/// Pause opens the unlock list over the character screen; a click on empty space leaves no
	/// selection; Back still closes it, and the screen stays.
	/// </summary>
	[Fact]
	public void BackClosesTheUnlockListEvenWithNothingSelected()
	{
		TestWorld.Boot();
		ArcadeScenes.Register();
		TestWorld.Load("Character Selection");
		var unlocks = Object.FindObjectOfType<UnlockProgressionUI>();

		TestWorld.Press(Key.P);
		Assert.True(unlocks.Visible);
		Game.Instance.EventSystem.SetSelectedGameObject(null);
		EngineHost.Frame();
		TestWorld.Press(Key.Escape);

		Assert.False(unlocks.Visible);
		EngineHost.Frames(60);
		Assert.Equal("Character Selection", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// At a frame rate below the physics rate, two physics steps run in the frame of the press:
	/// one Pause still opens the unlock list.
	/// </summary>
	[Fact]
	public void OnePauseOpensTheUnlockListWhenTwoPhysicsStepsRunInItsFrame()
	{
		TestWorld.Boot();
		ArcadeScenes.Register();
		TestWorld.Load("Character Selection");
		Time.fixedDeltaTime = 1f / 120;

		TestWorld.Press(Key.P);

		Assert.True(Object.FindObjectOfType<UnlockProgressionUI>().Visible);
	}

	/// <summary>
	/// The run as the character screen starts it: clearing the wave level moves on to the
	/// side-scrolling level; the player's death there ends the run and writes the gems collected.
	/// </summary>
	[Fact]
	public void ClearingMovesToTheNextLevelAndDeathSavesTheRun()
	{
		var game = ArcadeScenes.StartRun();
		var first = game.CurrentLevel;
		var player = Player.Instance;
		// Gems as the pickups add them.
		player.Currency.Add(300, false);
		ArcadeScenes.ClearWave(game);
		ArcadeScenes.RunUntil(() => game.CurrentLevel == game.Levels[1] && game.Levels[1].gameObject.activeSelf, "the next level");
		Assert.False(first.gameObject.activeSelf);

		player.Currency.Add(200, false);
		EngineHost.Frames(60);
		LevelScene.Kill(player.GetComponent<HitArea>());
		ArcadeScenes.RunUntil(() => game.DeathScreenUI.gameObject.activeSelf, "the death screen");
		EngineHost.Frames(5);
		var written = Stored.Save();
		Assert.Equal(500, written.ArcadeHighscore);
		Assert.Equal(500, written.AccumulatedGems);
	}

	/// <summary>
	/// The run's fade sprite, fading at the speed of the game's own fade: it clears as it comes,
	/// goes black as a cleared level ends, and clears again for the next level.
	/// </summary>
	[Fact]
	public void ClearingALevelFadesOutAndTheNextFadesIn()
	{
		var game = ArcadeScenes.StartRun();
		var fade = new GameObject("Camera Fade").AddComponent<CameraFade>();
		fade.FadeSprite = fade.gameObject.AddComponent<SpriteRenderer>();
		fade.Speed = 4;
		int outs = 0, ins = 0;
		fade.UEFullyFadedOut.AddListener(() => outs++);
		fade.UEFullyFadedIn.AddListener(() => ins++);
		ArcadeScenes.RunUntil(() => ins == 1, "the fade-in");

		ArcadeScenes.ClearWave(game);
		ArcadeScenes.RunUntil(() => outs == 1, "the fade-out");
		Assert.Equal(1, fade.FadeSprite.color.a);
		ArcadeScenes.RunUntil(() => ins == 2, "the next fade-in");
		Assert.Equal(game.Levels[1], game.CurrentLevel);
		Assert.Equal(0, fade.FadeSprite.color.a);
	}

	/// <summary>
	/// A wave level set up without a generator, its spawn point placed by hand on the floor of its
	/// bounds: clearing it still moves on to the side-scrolling level.
	/// </summary>
	[Fact]
	public void WaveLevelWithoutAGeneratorIsClearedAndTheRunGoesOn()
	{
		var game = ArcadeScenes.StartRun(g =>
		{
			var waves = g.Levels[0];
			waves.LevelGenerator = null;
			Boot.Add<SpawnPoint>(waves.transform, "Spawn Point").transform.position = new Vector3(8, -1.5f);
		});

		ArcadeScenes.ClearWave(game);
		ArcadeScenes.RunUntil(() => game.CurrentLevel == game.Levels[1] && game.Levels[1].gameObject.activeSelf, "the next level");

		Assert.False(game.Levels[0].gameObject.activeSelf);
	}

	/// <summary>
	/// The side-scrolling level with the wave level's enemy to spend its section budgets on, and
	/// a spawn point in each reward piece: walking into the first section brings its enemies in at
	/// spawn points only, none for the slices that have none.
	/// </summary>
	[Fact]
	public void SideScrollingEnemiesComeInOnlyAtSpawnPoints()
	{
		var game = ArcadeScenes.StartRun(g =>
		{
			var scrolling = (RogueliteLevelSideScrolling)g.Levels[1];
			// The level from x = -2, so that the player starts inside it.
			var bounds = scrolling.GetComponent<LevelBounds>();
			bounds.Camera.center = bounds.Level.center = new Vector3(28, 8);
			var reward = ((SideScrollingLevel)scrolling.LevelGenerator).RewardPieces[0];
			Boot.Add<SpawnPoint>(reward.transform, "Spawn Point").transform.localPosition = new Vector3(-1, 1);
			scrolling.PossibleEnemies.Add((Enemy)g.Levels[0].GetComponentInChildren<SpawnSingle>().Prefab);
		});
		var level = game.Levels[1];
		ArcadeScenes.ClearWave(game);
		ArcadeScenes.RunUntil(() => game.CurrentLevel == level && level.gameObject.activeSelf, "the next level");

		LevelScene.Hold(Key.RightArrow, () => level.Enemies.Count > 0);

		var points = level.GetComponentsInChildren<SpawnPoint>().Select(p => p.transform.position).ToList();
		Assert.NotEmpty(level.Enemies);
		Assert.All(level.Enemies, e => Assert.Contains(e.transform.position, points));
	}

	/// <summary>
	/// Clearing the first level with 600 gems reaches the first level-up: it offers the upgrades
	/// Nova does not hold; one reroll costs 500 gems, the next is refused for want of them; the
	/// upgrade picked is equipped.
	/// </summary>
	[Fact]
	public void LevelUpOffersUpgradesRerollsForGemsAndEquipsThePick()
	{
		var game = ArcadeScenes.StartRun();
		var player = Player.Instance;
		player.Currency.Add(600, false);
		ArcadeScenes.ClearWave(game);
		var levelUp = game.LevelUpUI;
		UpgradeButtonUI[] Offers() => levelUp.Options.GetComponentsInChildren<UpgradeButtonUI>();
		ArcadeScenes.RunUntil(() => levelUp.gameObject.activeSelf && Offers().Length > 0, "the level-up");
		Assert.Equal(new[] { "Accuracy Upgrade", "Battery Upgrade" }, Offers().Select(o => o.Upgrade.Id).OrderBy(id => id));

		Choose(levelUp.RerollButton);
		Assert.Equal(100, player.Currency.Amount);
		Assert.Equal(2, Offers().Length);
		Choose(levelUp.RerollButton);
		Assert.Equal(100, player.Currency.Amount);

		EngineHost.Frames(30);
		Choose(Offers().Single(o => o.Upgrade.Id == "Accuracy Upgrade"));
		Assert.Contains(player.EquippedItems, e => e.Id == "Accuracy Upgrade");
		Assert.Equal(0.5f, player.Accuracy);
		ArcadeScenes.RunUntil(() => game.CurrentLevel == game.Levels[1], "the next level");
	}

	/// <summary>
	/// A level-up when Nova already holds every upgrade it could offer has nothing to pick: the run
	/// goes on to the next level.
	/// </summary>
	[Fact]
	public void LevelUpWithNothingToOfferLetsTheRunGoOn()
	{
		var game = ArcadeScenes.StartRun();
		var player = Player.Instance;
		EquippableManager.GetByName("Accuracy Upgrade").Equip(player);
		EquippableManager.GetByName("Battery Upgrade").Equip(player);
		player.Currency.Add(600, false);
		ArcadeScenes.ClearWave(game);

		ArcadeScenes.RunUntil(() => game.CurrentLevel == game.Levels[1], "the next level");
		Assert.Equal(1, player.Experience.Level);
	}

	/// <summary>
	/// With online leaderboards on, the death screen shows the run's gems, keeps them as Nova's
	/// highscore, submits it and shows the board with the player's row.
	/// </summary>
	[Fact]
	public void DeathScreenShowsTheScoreKeepsItAndShowsTheBoard()
	{
		var game = ArcadeScenes.StartRun();
		StoreManager.Load("Options", (o, e) => ((Options)o).OnlineLeaderboards = true);
		ArcadeScenes.RunUntil(() => game.CurrentLevel.LiveEnemyCount > 0, "the first wave");
		Player.Instance.Currency.Add(250, false);
		LevelScene.Kill(Player.Instance.GetComponent<HitArea>());
		var death = game.DeathScreenUI;
		ArcadeScenes.RunUntil(() => death.LeaderboardUI.Entries.childCount > 0, "the board");

		Assert.Equal("250", death.ScoreText.text);
		var highscore = Stored.Save().GetOrCreateHighscoreData("Arcade Nova");
		Assert.Equal(250, highscore.Score);
		Assert.True(highscore.Submitted);
		Assert.True(death.LeaderboardUI.gameObject.activeSelf);
		var you = death.LeaderboardUI.Entries.GetComponentsInChildren<LeaderboardEntryUI>().Single(r => r.Background.enabled);
		Assert.Equal("250", you.Score.text);
	}
}
