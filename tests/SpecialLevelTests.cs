using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SpecialLevelTests
{
	static readonly string[] ChapterBosses = { "Boneyard Boss", "Factory Boss", "Pusworks Boss", "Labs Boss" };

	/// <summary>
	/// The "Gateway" room: an altar per chapter boss, the gem transfer and the portal, the trigger
	/// to the right of the player and the exit to its left.
	/// </summary>
	static void BuildGateway()
	{
		var room = LevelScene.Campaign<GatewayRoom>("");
		var r = room.transform;
		room.Trigger = LevelScene.Trigger(r, "Altar Trigger", 3, new Vector2(1, 3));
		room.ExitTrigger = LevelScene.Trigger(r, "Exit", -3, new Vector2(1, 20));
		room.Altars = ChapterBosses.Select(boss =>
		{
			var altar = Boot.Add<GatewayAltar>(r, boss);
			altar.Scene = boss;
			altar.Animator = altar.gameObject.AddComponent<Animator>();
			altar.Gem = Boot.Add<SpriteRenderer>(altar.transform, "Gem");
			return altar;
		}).ToArray();
		room.GemTransfer = Boot.Add<SpriteRenderer>(r, "Gem Transfer").transform;
		room.GemTransfer.gameObject.SetActive(false);
		room.GemTransferAnimator = room.GemTransfer.gameObject.AddComponent<Animator>();
		room.PortalAnimator = Boot.Add<Animator>(r, "Portal");
		room.ChargeGem = room.GemEnter = room.AltarSpawn = Boot.Clip("Gem");
	}

	/// <summary>
	/// From the map, where the gateway is the current cell, Ok enters the room.
	/// </summary>
	static void EnterGateway()
	{
		TestWorld.Press(Key.Return);
		TestWorld.WaitForScene("Gateway");
		LevelScene.Run(() => Player.Instance != null);
	}

	[Fact]
	public void GatewayOpensInfernoOnceTheFourChapterBossesAreCleared()
	{
		var save = TestWorld.Boot();
		foreach (var boss in ChapterBosses.Take(3))
		{
			save.GetOrCreateSaveData(boss).Cleared = true;
		}
		save.CurrentLevel = "Gateway";
		save.Save();
		TestWorld.Scene("Map", CampaignScreenTests.BuildMap);
		TestWorld.Scene("Gateway", BuildGateway);
		TestWorld.Load("Map");

		EnterGateway();
		var room = Object.FindObjectOfType<GatewayRoom>();
		LevelScene.Hold(Key.RightArrow, () => room.Trigger.Triggered);
		LevelScene.Hold(Key.LeftArrow, () => SceneManager.GetActiveScene().name == "Map");
		Assert.False(Stored.Save().GetOrCreateSaveData("Inferno 1").Available);

		save.GetOrCreateSaveData("Labs Boss").Cleared = true;
		TestWorld.WaitForScene("Map");
		EnterGateway();
		LevelScene.Hold(Key.RightArrow, () => SceneManager.GetActiveScene().name == "Map");
		TestWorld.WaitForScene("Map");
		Assert.True(Stored.Save().GetOrCreateSaveData("Inferno 1").Available);
	}

	/// <summary>
	/// The "Boneyard Boss" scene: the level whose script calls the boss, the boss with its spine,
	/// eyes, health bar and attacks, and its gem, which falls to the player.
	/// </summary>
	static void BuildBoneyardBoss()
	{
		var level = LevelScene.Campaign("BOSS SPAWN\nBOSS FINAL");
		var prefabs = level.PlayerPrefab.transform.parent;
		var boss = LevelScene.Enemy<BoneyardBoss>(level.transform, prefabs, "Boneyard Boss", 40);
		var b = boss.transform;
		boss.LevelSpawnInterpreter = level.Interpreter;
		boss.Head = Boot.Add<SpriteRenderer>(b, "Head");
		boss.Spine = new[] { boss.Head.transform, Boot.Child(b, "Bone").transform };
		boss.Colliders = new Collider2D[] { boss.GetComponent<BoxCollider2D>() };
		boss.HitAreas = new[] { boss.HitArea };
		boss.LeftEye = Boot.Add<Animation>(boss.Head.transform, "Left Eye").transform;
		boss.RightEye = Boot.Add<Animation>(boss.Head.transform, "Right Eye").transform;
		Boot.Add<ParticleSystem>(boss.LeftEye, "Glow");
		Boot.Add<ParticleSystem>(boss.RightEye, "Glow");
		boss.HealthCanvasGroup = Boot.Add<CanvasGroup>(b, "Health Bar");
		boss.HealthSlider = Boot.Add<UnityEngine.UI.Slider>(boss.HealthCanvasGroup.transform, "Slider");
		boss.HealthText = Boot.Add<UnityEngine.UI.Text>(boss.HealthCanvasGroup.transform, "Text");
		boss.Projectile = LevelScene.Shot(prefabs, "Eye Shot");
		boss.Laser = LevelScene.Shot(prefabs, "Laser");
		boss.Explosion = Boot.Child(prefabs, "Explosion").AddComponent<PoolObject>();

		var gem = boss.BossGem = level.Interpreter.BossGem = Boot.Add<BossGem>(b, "Boss Gem");
		gem.Animator = gem.gameObject.AddComponent<Animator>();
		gem.Timeline = gem.gameObject.AddComponent<Chronos.Timeline>();
		gem.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		gem.Destination = LevelScene.Floor + Vector3.up * 0.5f;
	}

	[Fact]
	public void BossDeathReleasesItsGemWhichPaysOnceAndClearsTheLevel()
	{
		TestWorld.Boot().Save();
		TestWorld.Scene("Boneyard Boss", BuildBoneyardBoss);
		TestWorld.Load("Boneyard Boss");
		var boss = Object.FindObjectOfType<BoneyardBoss>();
		// Shot down in its final phase.
		LevelScene.Run(() => boss.Colliders[0].enabled);
		EngineHost.Frames(30);

		LevelScene.Kill(boss.HitArea);
		LevelScene.Run(() => Object.FindObjectOfType<CampaignLevelResultUI>().Animator.GetBool("Success"));

		Assert.True(boss.BossGem.PickedUp);
		var stored = Stored.Save();
		Assert.True(stored.LevelSaveData["Boneyard Boss"].Cleared);
		Assert.Equal(1000, stored.Gems);
	}

	/// <summary>
	/// A "&lt;Chapter&gt; Endless" scene: the endless level with one spawn group of one enemy at
	/// the player's feet, whose deaths drop gems, and the HUD with its leaderboard.
	/// </summary>
	static void BuildEndless()
	{
		var root = new GameObject("Endless", typeof(RectTransform));
		root.AddComponent<Canvas>();
		var endless = root.AddComponent<EndlessLevel>();
		endless.Timeline = root.AddComponent<Chronos.Timeline>();
		endless.PlayerSpawnPosition = LevelScene.Floor;
		var prefabs = LevelScene.Prefabs();
		endless.PlayerItemsPrefab = LevelScene.Equippables(prefabs).gameObject;
		endless.PlayerPrefab = LevelScene.Player(prefabs);
		endless.OptionsPrefab = LevelScene.Options(prefabs);
		var hud = LevelScene.Hud(prefabs);
		LevelScene.Leaderboard(hud.transform, prefabs);
		endless.HUDPrefab = hud;

		var level = endless.LevelEndless = LevelScene.Root("Level").AddComponent<RogueliteLevelEndless>();
		level.transform.SetParent(root.transform);
		level.Timeline = level.gameObject.AddComponent<Chronos.Timeline>();
		level.StartBudget = 0;
		level.BaseBudget = 1;
		Boot.Add<SpawnPoint>(level.transform, "Point").transform.position = LevelScene.Floor + Vector3.up * 0.5f;
		level.SpawnEffect = level.gameObject.AddComponent<ObjectPoolClient>();
		level.SpawnEffect.Prefab = Boot.Child(prefabs, "Spawn Effect").AddComponent<PoolObject>();
		level.SpawnGroupManager = Boot.Add<SpawnGroupManager>(level.transform, "Spawn Groups");
		var group = Boot.Add<SpawnGroup>(level.SpawnGroupManager.transform, "Skull");
		var spawner = group.gameObject.AddComponent<SpawnSingle>();
		spawner.Group = group;
		spawner.Prefab = LevelScene.Enemy(prefabs, "Skull");

		var gems = LevelScene.GemSpawner(Boot.Child(root.transform, "Gem Spawner"), prefabs, endless.Timeline);
		level.UEEnemyDeath.AddListener(gems.DoSpawn);
	}

	[Fact]
	public void EndlessWavesFollowUntilDeathThenSubmitShowsTheBoard()
	{
		var save = TestWorld.Boot();
		save.GetOrCreateSaveData("Boneyard Endless").Tries = 4;
		save.Save();
		TestWorld.Scene("Boneyard Endless", BuildEndless);
		TestWorld.Load("Boneyard Endless");
		var level = Object.FindObjectOfType<RogueliteLevelEndless>();

		LevelScene.Fight(() => level.Wave == 3);
		LevelScene.Run(() => Object.FindObjectOfType<CurrencyPickup>() == null);
		LevelScene.Kill(Player.Instance.GetComponent<HitArea>());
		var result = Object.FindObjectOfType<CampaignLevelResultUI>();
		LevelScene.Run(() => result.Animator.GetBool("Endless"));
		// The two enemies of wave 2, three gems each.
		Assert.Equal(new[] { "3", "6", "5" }, new[] { result.WaveText.text, result.GemsText.text, result.TriesText.text });
		Assert.Equal(6, Stored.Save().Gems);

		TestWorld.Press(Key.Return);
		Options options = null;
		StoreManager.Load("Options", (o, e) => options = (Options)o);
		Assert.True(options.OnlineLeaderboards);
		var board = Object.FindObjectOfType<LeaderboardUI>();
		Assert.True(board.Animator.GetBool("Show"));
		Assert.Equal(10, board.Entries.childCount);
	}

	/// <summary>
	/// An endless scene started on its own, as the editor plays it: with no Game yet, the level
	/// makes one from its system prefab, gives it its canvas and runs its waves.
	/// </summary>
	[Fact]
	public void EndlessStartedOnItsOwnCreatesTheGameFromItsSystemPrefab()
	{
		TestWorld.StartWithoutGame("Boneyard Endless", system =>
		{
			BuildEndless();
			Object.FindObjectOfType<EndlessLevel>().SystemPrefab = system;
		});
		var level = Object.FindObjectOfType<RogueliteLevelEndless>();

		LevelScene.Fight(() => level.Wave == 3, 30);

		Assert.Equal(3, level.Wave);
		Assert.Same(Object.FindObjectOfType<EndlessLevel>().GetComponent<Canvas>(), Game.Instance.WorldCanvas);
	}

	/// <summary>
	/// An endless scene that the level list does not hold plays its waves without a title or
	/// counted tries, and the player's death still shows its result.
	/// </summary>
	[Fact]
	public void EndlessOutsideTheLevelListPlaysAndShowsItsResult()
	{
		TestWorld.Boot().Save();
		TestWorld.Scene("Factory Endless", BuildEndless);
		TestWorld.Load("Factory Endless");
		LevelScene.Run(() => Object.FindObjectOfType<Enemy>() != null, 20);

		LevelScene.Kill(Player.Instance.GetComponent<HitArea>());
		var result = Object.FindObjectOfType<CampaignLevelResultUI>();
		LevelScene.Run(() => result.Animator.GetBool("Endless"));

		Assert.True(result.Animator.GetBool("Endless"));
		Assert.Equal(new[] { "", "1" }, new[] { result.LevelText.text, result.TriesText.text });
	}
}
