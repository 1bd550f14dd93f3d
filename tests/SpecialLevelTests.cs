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
			var altar = LevelScene.Add<GatewayAltar>(r, boss);
			altar.Scene = boss;
			altar.Animator = altar.gameObject.AddComponent<Animator>();
			altar.Gem = LevelScene.Add<SpriteRenderer>(altar.transform, "Gem");
			return altar;
		}).ToArray();
		room.GemTransfer = LevelScene.Add<SpriteRenderer>(r, "Gem Transfer").transform;
		room.GemTransfer.gameObject.SetActive(false);
		room.GemTransferAnimator = room.GemTransfer.gameObject.AddComponent<Animator>();
		room.PortalAnimator = LevelScene.Add<Animator>(r, "Portal");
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
		Assert.False(LevelScene.Stored().GetOrCreateSaveData("Inferno 1").Available);

		save.GetOrCreateSaveData("Labs Boss").Cleared = true;
		TestWorld.WaitForScene("Map");
		EnterGateway();
		LevelScene.Hold(Key.RightArrow, () => SceneManager.GetActiveScene().name == "Map");
		TestWorld.WaitForScene("Map");
		Assert.True(LevelScene.Stored().GetOrCreateSaveData("Inferno 1").Available);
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
		boss.Head = LevelScene.Add<SpriteRenderer>(b, "Head");
		boss.Spine = new[] { boss.Head.transform, LevelScene.Child(b, "Bone").transform };
		boss.Colliders = new Collider2D[] { boss.GetComponent<BoxCollider2D>() };
		boss.HitAreas = new[] { boss.HitArea };
		boss.LeftEye = LevelScene.Add<Animation>(boss.Head.transform, "Left Eye").transform;
		boss.RightEye = LevelScene.Add<Animation>(boss.Head.transform, "Right Eye").transform;
		LevelScene.Add<ParticleSystem>(boss.LeftEye, "Glow");
		LevelScene.Add<ParticleSystem>(boss.RightEye, "Glow");
		boss.HealthCanvasGroup = LevelScene.Add<CanvasGroup>(b, "Health Bar");
		boss.HealthSlider = LevelScene.Add<UnityEngine.UI.Slider>(boss.HealthCanvasGroup.transform, "Slider");
		boss.HealthText = LevelScene.Add<UnityEngine.UI.Text>(boss.HealthCanvasGroup.transform, "Text");
		boss.Projectile = LevelScene.Shot(prefabs, "Eye Shot");
		boss.Laser = LevelScene.Shot(prefabs, "Laser");
		boss.Explosion = LevelScene.Child(prefabs, "Explosion").AddComponent<PoolObject>();

		var gem = boss.BossGem = level.Interpreter.BossGem = LevelScene.Add<BossGem>(b, "Boss Gem");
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
		var stored = LevelScene.Stored();
		Assert.True(stored.LevelSaveData["Boneyard Boss"].Cleared);
		Assert.Equal(1000, stored.Gems);
	}
}
