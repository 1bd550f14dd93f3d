using System.Collections.Generic;
using System.Linq;
using Chronos;
using InControl;
using TMPro;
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
	/// Saves the save's content and starts the level ("Inferno 1" unless named) with two waves, as
	/// Play on its equip screen does.
	/// </summary>
	static void StartLevel(Save save, string scene = "Inferno 1")
	{
		save.Save();
		TestWorld.Scene(scene, () => LevelScene.Campaign(TwoWaves));
		TestWorld.Load(scene);
	}

	[Fact]
	public void LevelPlayedToTheEndIsSavedAsClearedAndShowsTheResult()
	{
		var save = TestWorld.Boot();
		save.Gems = 100;
		save.GetOrCreateSaveData("Inferno 1").Tries = 2;
		StartLevel(save);

		LevelScene.Fight(() => Shown(CampaignLevelResult.Success));

		var stored = Stored.Save();
		var data = stored.LevelSaveData["Inferno 1"];
		Assert.True(data.Cleared);
		Assert.Equal(3, data.Tries);
		Assert.True(data.Objective1Cleared && data.Objective2Cleared && data.Objective3Cleared);
		// Three enemies of three gems each.
		Assert.Equal(109, stored.Gems);
		Assert.Equal(new[] { "2/2", "9", "109", "3" }, new[] { Result.WaveText.text, Result.GemsText.text, Result.TotalGemsText.text, Result.TriesText.text });
	}

	[Fact]
	public void ChapterBossLevelEndsWithItsChaptersResult()
	{
		StartLevel(TestWorld.Boot(), "Factory Boss");

		LevelScene.Fight(() => Shown(CampaignLevelResult.Success));

		Assert.Equal("Factory - Factory Boss", Result.LevelText.text);
		Assert.True(Stored.Save().LevelSaveData["Factory Boss"].Cleared);
	}

	/// <summary>
	/// A level scene started on its own, as the editor plays it: with no Game yet, the level makes
	/// one from its system prefab, gives it its canvas and runs.
	/// </summary>
	[Fact]
	public void LevelStartedOnItsOwnCreatesTheGameFromItsSystemPrefab()
	{
		CampaignLevel level = null;
		TestWorld.StartWithoutGame("Inferno 1", system => (level = LevelScene.Campaign(TwoWaves)).SystemPrefab = system);

		LevelScene.Fight(() => Shown(CampaignLevelResult.Success));

		Assert.True(Shown(CampaignLevelResult.Success));
		Assert.Same(level.GetComponent<Canvas>(), Game.Instance.WorldCanvas);
		Assert.True(Stored.Save().LevelSaveData["Inferno 1"].Cleared);
	}

	/// <summary>
	/// A level scene that the level list does not hold plays without a title or counted tries: the
	/// pause menu's retry, confirmed, loads it again, and it ends with its result.
	/// </summary>
	[Fact]
	public void LevelOutsideTheLevelListRetriesAndShowsItsResult()
	{
		StartLevel(TestWorld.Boot(), "Factory 1");
		LevelScene.Run(() => Player.Instance != null);
		var first = Object.FindObjectOfType<CampaignLevel>();

		TestWorld.Press(Key.P);
		EngineHost.Frames(30);
		TestWorld.Press(Key.DownArrow);
		TestWorld.Press(Key.Return);
		TestWorld.Press(Key.RightArrow);
		TestWorld.Press(Key.Return);
		TestWorld.WaitForScene("Factory 1");
		Assert.True(first == null, "the retry loads the level again");
		LevelScene.Fight(() => Shown(CampaignLevelResult.Success));

		Assert.True(Shown(CampaignLevelResult.Success));
		Assert.Equal(new[] { "", "2/2", "1" }, new[] { Result.LevelText.text, Result.WaveText.text, Result.TriesText.text });
	}

	[Fact]
	public void DeathInALevelSavesAFailure()
	{
		StartLevel(TestWorld.Boot());
		// The player falls out as the first enemy comes.
		LevelScene.Run(() => Object.FindObjectOfType<Enemy>() != null);

		LevelScene.Kill(Player.Instance.GetComponent<HitArea>());
		LevelScene.Run(() => Shown(CampaignLevelResult.Failure));

		Assert.True(Shown(CampaignLevelResult.Failure));
		var data = Stored.Save().LevelSaveData["Inferno 1"];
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

		LevelScene.Run(() => Player.Instance != null && Player.Instance.AttackAction.Weapon != null);

		Assert.Equal("Spread Gun", Player.Instance.AttackAction.Weapon.Id);
		Assert.Equal(13, Player.Instance.Health.Max);
	}

	/// <summary>
	/// A kick, as a landing shockwave or a boss gives it, jolts the level's camera, which stays by
	/// the player.
	/// </summary>
	[Fact]
	public void AKickedCameraStaysByThePlayer()
	{
		StartLevel(TestWorld.Boot());
		LevelScene.Run(() => Player.Instance != null);
		var camera = Game.Instance.GameCamera.transform;
		camera.gameObject.AddComponent<CameraKick>();
		EngineHost.Frames(30);
		var rest = camera.position.y;

		CameraKick.Kick(Vector2.up * 10);
		EngineHost.Frames(120);
		Assert.InRange(camera.position.y, rest - 0.25f, rest + 0.25f);
	}

	/// <summary>
	/// The script's enemy comes back from the pool in each of three waves: shot down as its fade-in
	/// ends, then once it is in, it still comes back with its own stun length and flashes as its
	/// fade-in ends.
	/// </summary>
	[Fact]
	public void AnEnemyShotDownAsItFadesInComesBackAsBefore()
	{
		TestWorld.Boot();
		Enemy prefab = null;
		TestWorld.Scene("Inferno 1", () =>
		{
			var level = LevelScene.Campaign(string.Concat(Enumerable.Repeat("WAVE START\nSkull 1\nWAVE END\n", 3)));
			prefab = level.Interpreter.EnemyRepository.Enemies["Skull"];
			prefab.FadeInEnemy.FlashSprites = new[] { prefab.FlashSprite };
		});
		TestWorld.Load("Inferno 1");
		Enemy enemy = null;
		bool Spawned() => (enemy = Object.FindObjectOfType<Enemy>()) != null;
		LevelScene.Run(() => Spawned() && enemy.gameObject.layer == LayerMask.NameToLayer("Enemies") && enemy.Stun.IsStunned);
		LevelScene.Kill(enemy.HitArea);
		LevelScene.Run(() => Spawned() && !enemy.Stun.IsStunned);
		LevelScene.Kill(enemy.HitArea);

		LevelScene.Run(() => Spawned() && !enemy.Stun.IsStunned);
		Assert.Equal(prefab.Stun.Length, enemy.Stun.Length);
		Assert.False(enemy.FlashSprite.Interval.Ready, "the fade-in ends with a flash");
	}

	/// <summary>
	/// The script's enemy as a shooter, fading in above the player. Its animation calls DoShoot:
	/// two salvos of three shots, each launched once the salvo is out. Killed as it starts, it comes
	/// back in the next wave and shoots again.
	/// </summary>
	[Fact]
	public void AShooterLaunchesEachShotOnceAndShootsAgainAfterARespawn()
	{
		TestWorld.Boot();
		TestWorld.Scene("Inferno 1", () =>
		{
			var level = LevelScene.Campaign<CampaignLevel>("WAVE START\nSkull 1\nWAVE END\nWAVE START\nSkull 1\nWAVE END", ("Air", new Vector3(5, 3, 0)));
			var skull = level.Interpreter.EnemyRepository.Enemies["Skull"];
			var shoot = skull.gameObject.AddComponent<ShootAroundBehaviour>();
			shoot.Stun = skull.Stun;
			shoot.SalvoCount = 2;
			shoot.AddForceImmediately = false;
			shoot.StartDelay = shoot.AfterShotDelay = shoot.AfterAddForceDelay = shoot.AfterSalvoDelay = 0.05f;
			shoot.ProjectilePool = skull.gameObject.AddComponent<ObjectPoolClient>();
			shoot.ProjectilePool.Prefab = LevelScene.Shot(skull.transform.parent, "Skull Shot");
		});
		TestWorld.Load("Inferno 1");
		Enemy Ready() => Object.FindObjectsOfType<Enemy>().FirstOrDefault(e => !e.Stun.IsStunned);
		LevelScene.Run(() => Ready() != null);
		var first = Ready();
		first.GetComponent<ShootAroundBehaviour>().DoShoot();
		EngineHost.Frame();
		LevelScene.Kill(first.HitArea);

		LevelScene.Run(() => Ready() != null);
		Assert.Same(first, Ready());
		var shoot = first.GetComponent<ShootAroundBehaviour>();
		var done = false;
		shoot.UEDoneShooting.AddListener(() => done = true);
		shoot.DoShoot();
		LevelScene.Run(() => done, 5);
		var speeds = Object.FindObjectsOfType<ProjectilePoolObject>().Select(p => p.Rigidbody2D.velocity.magnitude).ToList();
		Assert.Equal(6, speeds.Count);
		Assert.All(speeds, v => Assert.Equal(shoot.Force * Time.fixedDeltaTime, v, 3));
	}

	/// <summary>
	/// The player's shot as a projectile made without particles: fired at the script's enemy, it
	/// shows, hits, leaves its hit effect and is gone.
	/// </summary>
	[Fact]
	public void AShotWithoutParticlesHitsAndIsGone()
	{
		TestWorld.Boot();
		TestWorld.Scene("Inferno 1", () =>
		{
			var level = LevelScene.Campaign<CampaignLevel>(TwoWaves, ("Right", LevelScene.Floor + new Vector3(3, 0.5f, 0)));
			((ProjectilePoolObject)level.PlayerItemsPrefab.GetComponentInChildren<Weapon>(true).Projectile).ParticleSystem = null;
			// The muzzle faces right, where the enemy comes.
			level.PlayerPrefab.ProjectileSource.rotation = Quaternion.LookRotation(Vector3.right);
		});
		TestWorld.Load("Inferno 1");
		LevelScene.Run(() => Object.FindObjectsOfType<Enemy>().Any(e => !e.Stun.IsStunned));
		var enemy = Object.FindObjectOfType<Enemy>();
		bool Hit() => Object.FindObjectsOfType<PoolObject>().Any(p => p.name.StartsWith("Player Shot Hit"));

		InputManager.SetKey(Key.Control, true);
		EngineHost.Frames(2);
		Assert.Equal(1, Object.FindObjectOfType<ProjectilePoolObject>().SpriteRenderer.color.a);
		LevelScene.Hold(Key.Control, Hit, 3);
		Assert.True(Hit());
		Assert.False(enemy.Health.IsAlive);
		Assert.DoesNotContain(Object.FindObjectsOfType<ProjectilePoolObject>(), p => p.transform.position.x > 2.5f);
	}

	/// <summary>
	/// A fresh slot's ultimate, Nova, fired on a full charge: sixteen shots, one each way.
	/// </summary>
	[Fact]
	public void NovaSendsSixteenShotsOneEachWay()
	{
		StartLevel(TestWorld.Boot());
		LevelScene.Run(() => Player.Instance != null && Player.Instance.UltimateAction.Ultimate != null);
		var player = Player.Instance;
		player.UltimatePower.AddPower(player.UltimateAction.Ultimate.Cost, true);

		TestWorld.Press(Key.F);
		var ways = Object.FindObjectsOfType<ProjectilePoolObject>().Select(p => p.Rigidbody2D.velocity).Select(v => Mathf.Round(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg)).ToList();
		Assert.Equal(16, ways.Count);
		Assert.Equal(16, ways.Distinct().Count());
	}

	[Fact]
	public void PauseKeyPausesTheLevelAndResumeGoesOn()
	{
		StartLevel(TestWorld.Boot());
		LevelScene.Run(() => Player.Instance != null);
		var options = Object.FindObjectOfType<OptionsUI>();

		TestWorld.Press(Key.P);
		EngineHost.Frames(30);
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

	/// <summary>
	/// A ring of three limited to the "Right" point, with no centre enemy named, spawns around that
	/// point (at a radius of 2.4 units an enemy, over 2 pi), and the level goes on to its end.
	/// </summary>
	[Fact]
	public void RingLimitedToASpawnPointSpawnsAroundIt()
	{
		TestWorld.Boot();
		CampaignLevel level = null;
		var right = LevelScene.Floor + new Vector3(8, 5, 0);
		TestWorld.Scene("Inferno 1", () => level = LevelScene.Campaign<CampaignLevel>(
			"WAVE START\nSkull 3 ring SP:Right\nWAVE END", ("Left", LevelScene.Floor + new Vector3(-8, 5, 0)), ("Right", right)));
		TestWorld.Load("Inferno 1");
		var killed = new List<Vector3>();

		LevelScene.Fight(() => Shown(CampaignLevelResult.Success), 20, e => killed.Add(e.transform.position));

		Assert.True(Shown(CampaignLevelResult.Success));
		Assert.Equal(3, killed.Count);
		Assert.All(killed, p => Assert.Equal(7.2f / (2 * Mathf.PI), Vector3.Distance(p, right), 3));
	}

	/// <summary>
	/// The "Tutorial" scene: its script hands over to the tutorial, which places the orbs left,
	/// right and above the player and spawns "SB" and "BB" enemies to its right; the player pulls
	/// the gems in. The dash step ends with its animation (no beam stands in the way).
	/// </summary>
	static void BuildTutorial()
	{
		var points = Enumerable.Range(10, 5).Select(x => ("Point " + x, LevelScene.Floor + new Vector3(x, 0.5f, 0))).ToArray();
		var level = LevelScene.Campaign<CampaignLevel>("TUTORIAL", points);
		var prefabs = level.PlayerPrefab.transform.parent;
		level.PlayerPrefab.AttractAction.Radius = 8;
		level.Interpreter.EnemyRepository.Enemies["SB"] = LevelScene.Enemy(prefabs, "SB", 5);
		level.Interpreter.EnemyRepository.Enemies["BB"] = LevelScene.Enemy(prefabs, "BB", 5);

		var tutorial = Boot.Add<CampaignTutorialLevel>(level.transform, "Tutorial");
		var t = tutorial.transform;
		tutorial.Interpreter = level.Interpreter;
		tutorial.Timeline = tutorial.gameObject.AddComponent<Timeline>();
		tutorial.Animator = tutorial.gameObject.AddComponent<Animator>();
		tutorial.Animator.AddClip(new AnimationClip { name = "Dash", length = 2, events = new[] { new AnimationEvent { time = 2, functionName = "DashSequenceCleared" } } });
		tutorial.Text = Boot.Add<TextMeshProUGUI>(t, "Text");
		tutorial.TextGroup = tutorial.Text.gameObject.AddComponent<CanvasGroup>();
		tutorial.UltimateIndicator = Boot.Add<Animator>(t, "Ultimate Indicator");
		tutorial.MoveOrbLocation = Place(t, "Move Orb", -3, 0.5f);
		tutorial.MoveOrbLocation2 = Place(t, "Move Orb 2", 3, 0.5f);
		tutorial.JumpOrbLocation = Place(t, "Jump Orb", 3, 2.5f);
		tutorial.SpawnEffect = Boot.Child(prefabs, "Orb Spawn").transform;
		tutorial.TutorialOrbPickupEffect = Boot.Child(prefabs, "Orb Pickup").transform;
		var orb = Boot.Child(prefabs, "Orb");
		orb.AddComponent<CircleCollider2D>().isTrigger = true;
		tutorial.TutorialOrb = orb.AddComponent<BasePickup>();
		tutorial.TutorialOrb.DestroyObj = orb.AddComponent<DestroyObject>();
		tutorial.TutorialOrb.PickupClip = Boot.Clip("Orb");
		tutorial.Beam = Boot.Add<ContinuousBeamController>(level.transform, "Beam");
		tutorial.Beam.Animator = tutorial.Beam.gameObject.AddComponent<Animator>();
		tutorial.Beam.Interpreter = level.Interpreter;
	}

	static Transform Place(Transform parent, string name, float x, float y)
	{
		var marker = Boot.Child(parent, name).transform;
		marker.position = LevelScene.Floor + new Vector3(x, y, 0);
		return marker;
	}

	static bool Says(string key)
	{
		return Object.FindObjectOfType<CampaignTutorialLevel>().Text.text.StartsWith(Game.Instance.LocalizationManager.GetString(key));
	}

	static bool OrbOut => Object.FindObjectsOfType<BasePickup>().Any(p => p.GetType() == typeof(BasePickup));

	/// <summary>
	/// Waits for the next orb, then holds the key until the player has it.
	/// </summary>
	static void CollectOrb(Key key)
	{
		LevelScene.Run(() => OrbOut);
		LevelScene.Hold(key, () => !OrbOut);
	}

	[Fact]
	public void TutorialStepsFollowThePlayersMovesAndItsEndClearsItAndGoesToTheMap()
	{
		// A fresh slot: the last steps charge and fire its starting ultimate.
		TestWorld.Boot();
		TestWorld.Scene("Tutorial", BuildTutorial);
		TestWorld.Load("Tutorial");

		LevelScene.Run(() => Says("tutorial_move"));
		// Standing still gets the player nowhere.
		LevelScene.Run(() => false, 5);
		Assert.True(Says("tutorial_move") && OrbOut);
		CollectOrb(Key.LeftArrow);
		CollectOrb(Key.RightArrow);
		LevelScene.Run(() => Says("tutorial_jump"));
		CollectOrb(Key.Space);
		LevelScene.Run(() => Says("tutorial_dash"));
		TestWorld.Press(Key.Shift);
		LevelScene.Run(() => Says("tutorial_shoot"));
		LevelScene.Hold(Key.Control, () => Says("tutorial_fire_ultimate"), 120);
		TestWorld.Press(Key.F);
		LevelScene.Hold(Key.Control, () => Says("tutorial_congrats"), 60);

		var result = LevelScene.ResultPanel();
		LevelScene.Run(() => Game.Instance.EventSystem.currentSelectedGameObject == result.ExitButton.gameObject);
		TestWorld.Press(Key.Return);
		TestWorld.WaitForScene("Map");
		Assert.True(Stored.Save().LevelSaveData["Tutorial"].Cleared);
	}
}
