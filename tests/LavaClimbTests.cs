using System.Collections.Generic;
using Chronos;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LavaClimbTests
{
	/// <summary>
	/// "Bounce Arena" as the engine would load it: the game mode with its lava below the floor the
	/// player stands on, two walls, one segment of platforms, the texts and the death screen.
	/// </summary>
	static BounceArenaGameMode BounceArena()
	{
		var prefabs = LevelScene.Prefabs();
		var root = new GameObject("Bounce Arena", typeof(RectTransform));
		root.SetActive(false);
		root.AddComponent<Canvas>();
		var mode = root.AddComponent<BounceArenaGameMode>();
		mode.Timeline = root.AddComponent<Timeline>();
		mode.ScoreText = Boot.Add<Text>(root.transform, "Score");
		mode.HighScoreText = Boot.Add<Text>(root.transform, "Highscore");
		mode.WorldBounds = Boot.Child(root.transform, "World Bounds").transform;
		mode.CameraTarget = Boot.Child(root.transform, "Camera Target").transform;
		mode.PlatformSpawnEffect = Boot.Add<PoolObject>(prefabs, "Spawn Effect");
		mode.ExplosionEffect = Boot.Add<PoolObject>(prefabs, "Explosion");
		mode.OptionsUI = LevelScene.Options(prefabs).GetComponentInChildren<OptionsUI>(true);
		mode.DeathScreenUI = ArcadeScenes.DeathScreen(root.transform, prefabs, "");

		var lava = new GameObject("Lava");
		lava.SetActive(false);
		lava.transform.position = new Vector3(0, -6);
		mode.Lava = lava.AddComponent<Lava>();
		mode.Lava.MeshFilter = lava.AddComponent<MeshFilter>();
		mode.Lava.MeshRenderer = lava.AddComponent<MeshRenderer>();
		mode.Lava.PolygonCollider2D = lava.AddComponent<PolygonCollider2D>();
		mode.Lava.PolygonCollider2D.isTrigger = true;
		mode.Lava.Timeline = lava.AddComponent<Timeline>();
		mode.Lava.Settings = ScriptableObject.CreateInstance<LavaSettings>();
		mode.Lava.Settings.Damage = 100;
		lava.AddComponent<Damage>();
		lava.SetActive(true);

		var scheme = new GameObject("Boneyard").AddComponent<ColorScheme>();
		scheme.Colors = new[] { Color.black, Color.gray, Color.white, Color.white };
		var platform = Boot.Add<PoolObject>(prefabs, "Platform");
		platform.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 0.5f);
		mode.Segments = new List<BounceSegment> { new BounceSegment { ColorScheme = scheme, PoolObjects = new[] { platform } } };
		mode.RandomColorSchemes = new List<ColorScheme> { scheme };
		mode.Walls = new List<Transform> { Solid("Left Wall", new Vector2(-9, 8), new Vector2(1, 30)), Solid("Right Wall", new Vector2(9, 8), new Vector2(1, 30)) };
		Solid("Floor", new Vector2(0, -0.5f), new Vector2(16, 1));
		root.SetActive(true);
		return mode;
	}

	static Transform Solid(string name, Vector2 position, Vector2 size)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider2D>().size = size;
		return go.transform;
	}

	/// <summary>
	/// A jump raises the score to the height reached; the rising lava kills the player, and the
	/// run's end writes the score as the lava-climb highscore.
	/// </summary>
	[Fact]
	public void ClimbingScoresAndTheLavaEndsTheRunKeepingTheHighscore()
	{
		var save = TestWorld.Boot();
		BounceArenaGameMode mode = null;
		TestWorld.Scene("Bounce Arena", () =>
		{
			mode = BounceArena();
			PlayerBuilder.Build(Vector3.zero);
		});
		TestWorld.Load("Bounce Arena");
		EngineHost.Frames(30);
		Assert.Equal("0", mode.ScoreText.text);

		TestWorld.Press(Key.Space, 10);
		EngineHost.Frames(30);
		var score = int.Parse(mode.ScoreText.text);
		Assert.True(score >= 2, "the jump scores its height: " + score);
		Assert.Equal(score.ToString(), mode.HighScoreText.text);

		ArcadeScenes.RunUntil(() => Player.Instance == null, "the lava's kill", 1200);
		EngineHost.Frames(5);
		Assert.Equal(score, Stored.Save().BounceHighscore);
		// The board's own record, kept for the next run's highscore text.
		Assert.Equal(score, save.GetOrCreateHighscoreData("Lava Climb").Score);
		Assert.True(mode.DeathScreenUI.gameObject.activeSelf);
	}
}
