/*
 * Checks that the Steam platform posts stats and achievements that SteamUserStats reads back, and
 * that it reports no network connection once the game object is destroyed. It also checks that a
 * store saved through one SteamPlatform's storage is loaded by another instance from a file in
 * persistentDataPath, and that defaults come back after that file is deleted.
 */
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

public class PlatformTests
{
	[Fact]
	public void StatsAndAchievementsReachSteam()
	{
		TestWorld.Reset();
		Boot.Start();
		EngineHost.Frame();
		var platform = Game.Instance.Platform;
		Assert.True(platform.Initialized);
		Assert.True(platform.IsNetworkConnected());

		// Ids of this test only: the Steam stand-in keeps its record for the whole run.
		platform.PostStat("stat_platform_test", 37);
		platform.UnlockAchievement("achievement_platform_test");
		Assert.True(SteamUserStats.GetStat("stat_platform_test", out int stat));
		Assert.Equal(37, stat);
		SteamUserStats.GetAchievement("achievement_platform_test", out bool achieved);
		Assert.True(achieved);

		// The game's end signs out of Steam.
		Object.Destroy(Game.Instance.gameObject);
		EngineHost.Frame();
		Assert.False(platform.IsNetworkConnected());
	}

	[Fact]
	public void StoreWrittenThroughStorageIsReadBackFromItsFile()
	{
		TestWorld.Reset();
		var options = ScriptableObject.CreateInstance<Options>();
		options.Language = "English";
		options.MusicVolume = 0.25f;
		ScriptableObject.CreateInstance<SteamPlatform>().Storage.Save(options, "Options", (s, e) => { });

		var read = ScriptableObject.CreateInstance<Options>();
		var storage = ScriptableObject.CreateInstance<SteamPlatform>().Storage;
		storage.Load(read, "Options", (s, e) => { });
		Assert.Equal("English", read.Language);
		Assert.Equal(0.25f, read.MusicVolume);

		// Without the file the defaults come back.
		var files = Directory.GetFiles(Application.persistentDataPath, "Options*");
		// Exactly one file whose name starts with Options must exist, so deleting files[0] removes
		// the saved store.
		Assert.Single(files);
		File.Delete(files[0]);
		storage.Load(read, "Options", (s, e) => { });
		Assert.Equal("Auto", read.Language);
		Assert.Equal(1f, read.MusicVolume);
	}
}
