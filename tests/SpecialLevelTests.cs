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
		var boss = StartBoss<BoneyardBoss>("Boneyard Boss", BuildBoneyardBoss);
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
	/// Boots a fresh save and loads the boss scene that build makes; returns its boss.
	/// </summary>
	static T StartBoss<T>(string scene, System.Action build) where T : Object
	{
		TestWorld.Boot().Save();
		TestWorld.Scene(scene, build);
		TestWorld.Load(scene);
		return Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// A boss's health of 100 and the hit area that takes its damage.
	/// </summary>
	static HitArea Body(GameObject boss)
	{
		var area = boss.AddComponent<HitArea>();
		area.Health = boss.AddComponent<Health>();
		area.Health.Max = area.Health.Initial = 100;
		return area;
	}

	/// <summary>
	/// A boss's gem, carried by the boss until its death releases it.
	/// </summary>
	static BossGem Gem(Transform boss)
	{
		var gem = Boot.Add<BossGem>(boss, "Boss Gem");
		gem.Animator = gem.gameObject.AddComponent<Animator>();
		gem.Timeline = gem.gameObject.AddComponent<Chronos.Timeline>();
		return gem;
	}

	/// <summary>
	/// The "Factory Boss" scene: the level whose script calls the boss, the boss with its skull,
	/// eye, muzzle, cone and health bar, its shot and explosion prefabs, and its gem.
	/// </summary>
	static void BuildFactoryBoss()
	{
		var level = LevelScene.Campaign("BOSS");
		var prefabs = level.PlayerPrefab.transform.parent;
		var boss = Boot.Add<FactoryBoss>(level.transform, "Factory Boss");
		var b = boss.transform;
		b.position = new Vector3(-10, -6, 0);
		boss.Interpreter = level.Interpreter;
		boss.Timeline = b.gameObject.AddComponent<Chronos.Timeline>();
		boss.HitArea = Body(b.gameObject);
		boss.Health = boss.HitArea.Health;
		boss.Animator = b.gameObject.AddComponent<Animator>();
		boss.SkullFlash = Boot.Add<FlashSprite>(b, "Skull");
		boss.SkullFlash.SpriteRenderer = boss.SkullFlash.gameObject.AddComponent<SpriteRenderer>();
		boss.Skull = boss.SkullFlash.transform;
		boss.EyeSprite = Boot.Add<FlashSprite>(b, "Eye");
		boss.EyeSprite.SpriteRenderer = boss.EyeSprite.gameObject.AddComponent<SpriteRenderer>();
		boss.ProjectileSource = Boot.Child(b, "Muzzle").transform;
		boss.Projectile = LevelScene.Shot(prefabs, "Boss Shot");
		boss.ConeShoot = b.gameObject.AddComponent<ConeShoot>();
		boss.ConeShoot.ProjectileSource = boss.ProjectileSource;
		boss.ConeShoot.Projectile = boss.Projectile;
		boss.HealthCanvasGroup = Boot.Add<CanvasGroup>(b, "Health Bar");
		boss.HealthSlider = Boot.Add<UnityEngine.UI.Slider>(boss.HealthCanvasGroup.transform, "Slider");
		boss.HealthText = Boot.Add<UnityEngine.UI.Text>(boss.HealthCanvasGroup.transform, "Text");
		boss.ExplosionPrefab = Boot.Child(prefabs, "Explosion").AddComponent<PoolObject>();
		boss.BossMusic = Boot.Clip("Boss Music");
		boss.ShootClip = Boot.Clip("Shoot");
		boss.FlameClip = Boot.Clip("Flame");
		boss.BossGem = Gem(b);
	}

	/// <summary>
	/// Killed while the eye flashes its warning, two seconds into the fight, the boss fires none
	/// of the volley's shots.
	/// </summary>
	[Fact]
	public void FactoryBossKilledMidVolleyShootsNoMore()
	{
		var boss = StartBoss<FactoryBoss>("Factory Boss", BuildFactoryBoss);
		LevelScene.Run(() => boss.transform.position.x > -10);
		EngineHost.Frames(132);

		LevelScene.Kill(boss.HitArea);
		LevelScene.Run(() => Object.FindObjectsOfType<ProjectilePoolObject>().Any(p => p.name.StartsWith("Boss Shot")), 2);

		Assert.DoesNotContain(Object.FindObjectsOfType<ProjectilePoolObject>(), p => p.name.StartsWith("Boss Shot"));
	}

	/// <summary>
	/// The "Labs Boss" scene: the level whose script calls the boss, the boss with its head, its
	/// four beams on a turning mount, its ring, health bar, floors and gem.
	/// </summary>
	static void BuildLabsBoss()
	{
		var level = LevelScene.Campaign("BOSS");
		var prefabs = level.PlayerPrefab.transform.parent;
		var boss = Boot.Add<LabsBoss2>(level.transform, "Labs Boss");
		var b = boss.transform;
		boss.Interpreter = level.Interpreter;
		boss.Timeline = b.gameObject.AddComponent<Chronos.Timeline>();
		boss.HitArea = Body(b.gameObject);
		boss.Health = boss.HitArea.Health;
		boss.Animator = b.gameObject.AddComponent<Animator>();
		boss.Head = Boot.Add<SpriteRenderer>(b, "Head");
		boss.Smoke = Boot.Add<ParticleSystem>(b, "Smoke");
		boss.Rotation = Boot.Child(b, "Rotation").transform;
		var beams = new[] { "1", "2", "3", "4" }.Select(n =>
		{
			var beam = Boot.Add<ContinuousBeam>(boss.Rotation, "Shooter " + n);
			var t = beam.transform;
			beam.Animator = beam.gameObject.AddComponent<Animator>();
			beam.Timeline = beam.gameObject.AddComponent<Chronos.Timeline>();
			beam.Damage = beam.gameObject.AddComponent<Damage>();
			beam.Beam = Boot.Add<SpriteRenderer>(t, "Beam");
			beam.StartGlow = Boot.Add<SpriteRenderer>(t, "Start Glow");
			beam.EndGlow = Boot.Add<SpriteRenderer>(t, "End Glow");
			beam.StartParticles = Boot.Add<ParticleSystem>(t, "Start Particles");
			beam.EndParticles = Boot.Add<ParticleSystem>(t, "End Particles");
			beam.Preview = Boot.Add<LineRenderer>(t, "Preview");
			return beam;
		}).ToArray();
		(boss.Shooter1Beam, boss.Shooter2Beam, boss.Shooter3Beam, boss.Shooter4Beam) = (beams[0], beams[1], beams[2], beams[3]);
		boss.ProjectileRing = Boot.Add<ProjectileRing>(b, "Ring");
		boss.ProjectileRing.ShootOnStart = false;
		boss.ProjectileRing.Projectile = LevelScene.Shot(prefabs, "Ring Shot");
		boss.HealthBar = Boot.Add<BossHealthBar>(b, "Health Bar");
		boss.HealthBar.Health = boss.Health;
		boss.HealthBar.HealthCanvasGroup = boss.HealthBar.gameObject.AddComponent<CanvasGroup>();
		boss.HealthBar.Slider = Boot.Add<UnityEngine.UI.Slider>(boss.HealthBar.transform, "Slider");
		boss.HealthBar.Text = Boot.Add<UnityEngine.UI.Text>(boss.HealthBar.transform, "Text");
		boss.BossExplosion = Boot.Child(prefabs, "Explosion").AddComponent<PoolObject>();
		boss.Phase1Floor = new[] { Boot.Child(level.transform, "Floor 1", 0, -4).transform };
		boss.Phase2Floor = new[] { Boot.Child(level.transform, "Floor 2", 0, -19).transform };
		boss.BossParts = new[] { boss.Head.transform };
		boss.TransitionMusic = boss.BossMusic = Boot.Clip("Music");
		boss.TeleportStartClip = boss.TeleportEndClip = boss.RingShootClip = boss.SnipeClip = boss.LaserClip = Boot.Clip("Boss");
		boss.GemSpawner = LevelScene.GemSpawner(b.gameObject, prefabs, boss.Timeline);
		boss.BossGem = Gem(b);
	}

	/// <summary>
	/// Killed while its beams fire, the boss switches them off.
	/// </summary>
	[Fact]
	public void LabsBossKilledWhileItsBeamsFireSwitchesThemOff()
	{
		var boss = StartBoss<LabsBoss2>("Labs Boss", BuildLabsBoss);
		var beams = boss.GetComponentsInChildren<ContinuousBeam>();
		LevelScene.Run(() => beams.Any(beam => beam.EnableBeam));
		Assert.Contains(beams, beam => beam.EnableBeam);

		LevelScene.Kill(boss.HitArea);
		EngineHost.Frames(30);

		Assert.DoesNotContain(beams, beam => beam.EnableBeam);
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
