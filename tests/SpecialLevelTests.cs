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
}
