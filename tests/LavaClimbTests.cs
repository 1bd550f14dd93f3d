using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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

		mode.Lava = Lava(new Vector3(0, -6));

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

	/// <summary>
	/// Lava 32 wide, centred on its position, that deals 100 damage.
	/// </summary>
	static Lava Lava(Vector3 position)
	{
		var go = new GameObject("Lava");
		go.SetActive(false);
		go.transform.position = position;
		var lava = go.AddComponent<Lava>();
		lava.MeshFilter = go.AddComponent<MeshFilter>();
		lava.MeshRenderer = go.AddComponent<MeshRenderer>();
		lava.PolygonCollider2D = go.AddComponent<PolygonCollider2D>();
		lava.PolygonCollider2D.isTrigger = true;
		lava.Timeline = go.AddComponent<Timeline>();
		lava.Settings = ScriptableObject.CreateInstance<LavaSettings>();
		lava.Settings.Damage = 100;
		go.AddComponent<Damage>();
		go.SetActive(true);
		return lava;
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

	/// <summary>
	/// A geyser standing in the lava's left half rides the waving surface where it stands, not the
	/// surface at the lava's left end.
	/// </summary>
	[Fact]
	public void GeyserRidesTheLavaSurfaceWhereItStands()
	{
		TestWorld.Boot();
		Geyser geyser = null;
		Lava lava = null;
		TestWorld.Scene("Inferno 1", () =>
		{
			lava = Lava(Vector3.zero);
			// Gentle waves and no drops.
			lava.Settings.Amplitude = 0.04f;
			lava.Settings.DropForce = lava.Settings.DropOffset = 0;
			var go = new GameObject("Geyser");
			go.SetActive(false);
			go.transform.position = new Vector3(-8, 0);
			geyser = go.AddComponent<Geyser>();
			geyser.Lava = lava;
			geyser.Timeline = go.AddComponent<Timeline>();
			geyser.Animator = go.AddComponent<Animator>();
			geyser.LineRenderer = go.AddComponent<LineRenderer>();
			geyser.LavaForceToFace = new AnimationCurve();
			geyser.Top = Boot.Child(go.transform, "Top").transform;
			geyser.DamageBox = Boot.Add<BoxCollider2D>(go.transform, "Damage");
			go.SetActive(true);
		});
		TestWorld.Load("Inferno 1");
		// Where a ray from above meets the lava's collider.
		float Surface(float x) => Physics2D.CircleCastAll(new Vector2(x, 500), 0, Vector2.down, 1000).Single(h => h.collider == lava.PolygonCollider2D).point.y;

		EngineHost.Frames(180);

		float y = geyser.transform.position.y, here = Surface(-8), end = Surface(-16);
		Assert.True(Mathf.Abs(y - here) < Mathf.Abs(y - end), $"the geyser at {y} rides the surface at {here}, not at the end's {end}");
	}

	/// <summary>
	/// A level script's numbers read alike whatever the machine's number format, here German with
	/// its decimal comma: "SET SubSpawnDelay 12.5" sets 12.5 ms, and "LAVA -12.5 2" moves the lava
	/// to y = -12.5 at 2 units a second.
	/// </summary>
	[Fact]
	public void ScriptNumbersReadAlikeInEveryCulture()
	{
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			TestWorld.Boot();
			CampaignLevel level = null;
			Lava lava = null;
			TestWorld.Scene("Inferno 1", () =>
			{
				level = LevelScene.Campaign("SET SubSpawnDelay 12.5\nLAVA -12.5 2");
				lava = Lava(new Vector3(0, -16));
				lava.Interpreter = level.Interpreter;
				// Calm, without waves, so that it stays below the player.
				lava.Settings.Amplitude = 0;
			});
			TestWorld.Load("Inferno 1");

			LevelScene.Run(() => false, 12);

			Assert.Equal(0.0125f, level.Interpreter.SubSpawnDelay, 5);
			Assert.Equal(-12.5f, lava.transform.position.y, 1);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
