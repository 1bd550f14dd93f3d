using System.Collections.Generic;
using System.IO;
using System.Linq;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests
{
	[Fact]
	public void ViewerShowsTheBoardsRowsWithThePlayersOwnMarked()
	{
		var save = TestWorld.Boot();
		save.ArcadeHighscore = 4321;
		TestWorld.Scene("Leaderboards", Viewer);
		TestWorld.Load("Leaderboards");
		EngineHost.Frames(5);

		var rows = Object.FindObjectsOfType<LeaderboardEntryUI>();
		Assert.Equal(10, rows.Length);
		Assert.Equal(Enumerable.Range(1, 10).Select(r => r.ToString()), rows.Select(r => r.Rank.text));
		var own = Assert.Single(rows, r => r.Background.enabled);
		Assert.Equal(Game.Instance.Platform.GetDisplayName(), own.Name.text);
		Assert.Equal("4321", own.Score.text);
	}

	/// <summary>
	/// The leaderboards scene: ten ready-made rows, a background for each board.
	/// </summary>
	static void Viewer()
	{
		var viewer = new GameObject("Leaderboards", typeof(RectTransform)).AddComponent<LeaderboardViewerUI>();
		var v = viewer.transform;
		viewer.LeaderboardNameText = Boot.Text(v, "Board");
		viewer.StatusText = Boot.Text(v, "Status");
		viewer.GlobalFriendsButton = Boot.Text(v, "Global Friends");
		viewer.CenterButton = Boot.Text(v, "Center");
		viewer.Backgrounds = viewer.leaderboardNames.Select(n => Boot.Child(v, n).AddComponent<SpriteRenderer>()).ToArray();
		viewer.EntriesRoot = Boot.Child(v, "Entries").transform;
		for (int i = 0; i < 10; i++)
		{
			var row = Boot.Child(viewer.EntriesRoot, "Entry " + i).AddComponent<LeaderboardEntryUI>();
			row.Background = row.gameObject.AddComponent<Image>();
			row.Rank = Boot.Child(row.transform, "Rank").AddComponent<Text>();
			row.Name = Boot.Child(row.transform, "Name").AddComponent<TextMeshProUGUI>();
			row.Score = Boot.Child(row.transform, "Score").AddComponent<Text>();
		}
	}

	[Fact]
	public void ExpoBoardRanksItsScoresAndKeepsThemFromAnotherBoard()
	{
		TestWorld.Boot();
		UsePlatform(Game.Instance.ExpoPlatform, ScriptableObject.CreateInstance<ExpoLeaderboard>());
		var boneyard = Board("Boneyard Endless");
		var factory = Board("Factory Endless");
		boneyard.SubmitScore(300, r => { });
		boneyard.SubmitScore(500, r => { });

		var rows = Entries(boneyard);
		Assert.Equal(new[] { 500, 300 }, rows.Select(r => r.Score));
		Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.Rank));
		Assert.Empty(Entries(factory));
	}

	/// <summary>
	/// At the expo every submission is a new player under a new name; the highscore asked for
	/// after it is that player's, read back from the stored board.
	/// </summary>
	[Fact]
	public void ExpoBoardReportsTheLatestPlayersRankAndScore()
	{
		TestWorld.Boot();
		UsePlatform(Game.Instance.ExpoPlatform, ScriptableObject.CreateInstance<ExpoLeaderboard>());
		var board = Board("Boneyard Endless");
		board.SubmitScore(500, r => { });
		board.SubmitScore(300, r => { });

		(int rank, int score) highscore = (0, 0);
		board.GetHighscore((rank, score) => highscore = (rank, score));
		Assert.Equal((2, 300), highscore);
	}

	[Fact]
	public void KartridgeBoardShowsThePlayersBestAndKeepsItFromAnotherBoard()
	{
		TestWorld.Boot();
		UsePlatform(Game.Instance.KartridgePlatform, ScriptableObject.CreateInstance<KartridgeLeaderboard>());
		var boneyard = Board("Boneyard Endless");
		var factory = Board("Factory Endless");
		boneyard.SubmitScore(500, r => { });
		boneyard.SubmitScore(300, r => { });
		// An empty board fails to load (no list to read), so this one holds a score of its own.
		factory.SubmitScore(100, r => { });

		var row = Assert.Single(Entries(boneyard));
		Assert.Equal((1, 500, true), (row.Rank, row.Score, row.You));
		Assert.Equal(100, Assert.Single(Entries(factory)).Score);
	}

	/// <summary>
	/// A board whose own leaderboard has not answered Initialize (a plain Leaderboard never does),
	/// handed an initialized one as the death screen does: with the save on friends it shows the
	/// global rows, and the highscores key leaves the mode until its own has initialized.
	/// </summary>
	[Fact]
	public void BoardNotYetInitializedShowsGlobalRowsAndWaitsToSwitch()
	{
		var save = TestWorld.Boot();
		save.ArcadeLeaderboardMode = ArcadeLeaderboardMode.Friends;
		UsePlatform(Game.Instance.DummyPlatform, ScriptableObject.CreateInstance<Leaderboard>());
		var board = LevelScene.Leaderboard(new GameObject("HUD").transform, LevelScene.Prefabs());
		EngineHost.Frame();
		var given = ScriptableObject.CreateInstance<DummyLeaderboard>();
		given.Initialize("Roguelite", s => { });
		board.SetLeaderboard(given);

		board.Show();
		EngineHost.Frames(5);
		Assert.Equal(10, board.Entries.childCount);

		var log = new StringWriter();
		var stderr = System.Console.Error;
		System.Console.SetError(log);
		TestWorld.Press(Key.H);
		System.Console.SetError(stderr);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal(ArcadeLeaderboardMode.Friends, save.ArcadeLeaderboardMode);
	}

	/// <summary>
	/// A board whose rows fail to load (on Kartridge, one nobody has scored on) says so.
	/// </summary>
	[Fact]
	public void BoardShowsTheErrorWhenItsRowsFailToLoad()
	{
		TestWorld.Boot();
		UsePlatform(Game.Instance.KartridgePlatform, ScriptableObject.CreateInstance<KartridgeLeaderboard>());
		var board = LevelScene.Leaderboard(new GameObject("HUD").transform, LevelScene.Prefabs());
		board.LeaderboardName = "Factory Endless";
		EngineHost.Frame();

		board.Show();
		EngineHost.Frames(5);
		Assert.Equal(0, board.Entries.childCount);
		Assert.True(board.Loading.enabled);
		Assert.Equal("Error loading", board.Loading.text);
	}

	/// <summary>
	/// Puts the game on another platform, as Game does with the one it is built for.
	/// </summary>
	static void UsePlatform(Platform platform, Leaderboard leaderboard)
	{
		platform.Leaderboard = leaderboard;
		Game.Instance.Platform = Object.Instantiate(platform);
		Game.Instance.Platform.Initialize();
		EngineHost.Frame();
	}

	/// <summary>
	/// A board as the game's screens make one: a copy of the platform's, initialized by name.
	/// </summary>
	static Leaderboard Board(string name)
	{
		var board = Object.Instantiate(Game.Instance.Platform.Leaderboard);
		bool initialized = false;
		board.Initialize(name, success => initialized = success);
		Assert.True(initialized);
		return board;
	}

	static List<LeaderboardEntry> Entries(Leaderboard board)
	{
		List<LeaderboardEntry> entries = null;
		board.LoadEntriesGlobal((e, error) => entries = error ? null : e, false);
		EngineHost.Frames(5);
		return entries;
	}
}
