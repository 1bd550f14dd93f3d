using System;
using System.IO;
using System.Linq;
using Chronos;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level scene as the engine would load it: the level root (controller, LevelBounds, Canvas,
/// Timeline), the spawn script with its spawn points, and the prefabs the root instantiates, kept
/// under an inactive object so only their copies come alive. The level is 30 x 20 around the
/// origin: its floor is at y = -10, where the player and the spawn points stand.
/// </summary>
public static class LevelScene
{
	public static readonly Vector3 Floor = new Vector3(0, -10, 0);

	/// <summary>
	/// A campaign level whose script spawns at two points, "Left" and "Right", at the player's feet,
	/// so the player collects the gems of the enemies killed there. "Skull" is the script's enemy.
	/// </summary>
	public static CampaignLevel Campaign(string script)
	{
		return Campaign<CampaignLevel>(script);
	}

	public static T Campaign<T>(string script) where T : CampaignLevel
	{
		var root = Root("Level");
		var level = root.AddComponent<T>();
		level.Timeline = root.AddComponent<Timeline>();
		level.PlayerSpawnPosition = Floor;
		var prefabs = Prefabs();
		level.ObjectPoolsPrefab = Child(prefabs, "Object Pools");
		level.PlayerItemsPrefab = Equippables(prefabs).gameObject;
		level.HUDPrefab = Hud(prefabs);
		level.OptionsPrefab = Options(prefabs);
		level.PlayerPrefab = Player(prefabs);
		level.Interpreter = Interpreter(root.transform, prefabs, script, ("Left", Floor + new Vector3(0, 0.5f, 0)), ("Right", Floor + new Vector3(0.3f, 0.5f, 0)));
		return level;
	}

	/// <summary>
	/// The level root: LevelBounds with a real size, and the Canvas the level takes as world canvas.
	/// </summary>
	public static GameObject Root(string name)
	{
		var root = new GameObject(name, typeof(RectTransform));
		var bounds = root.AddComponent<LevelBounds>();
		bounds.Level = bounds.Camera = new Bounds(Vector3.zero, new Vector3(30, 20, 0));
		root.AddComponent<Canvas>();
		return root;
	}

	/// <summary>
	/// An inactive object to hold prefabs.
	/// </summary>
	public static Transform Prefabs()
	{
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		return prefabs.transform;
	}

	/// <summary>
	/// The spawn script with its enemy repository ("Skull"), the named spawn points, and the gem
	/// spawner whose gems stay where the enemy died.
	/// </summary>
	public static LevelSpawnInterpreter Interpreter(Transform parent, Transform prefabs, string script, params (string name, Vector3 position)[] points)
	{
		var go = Child(parent, "Spawn Interpreter");
		var interpreter = go.AddComponent<LevelSpawnInterpreter>();
		interpreter.Instructions = new TextAsset(script);
		interpreter.Timeline = go.AddComponent<Timeline>();
		interpreter.SpawnEffect = Child(prefabs, "Spawn Effect").AddComponent<PoolObject>();
		interpreter.EnemyRepository = ScriptableObject.CreateInstance<EnemyRepository>();
		interpreter.EnemyRepository.Enemies = new System.Collections.Generic.Dictionary<string, Enemy> { ["Skull"] = Enemy(prefabs, "Skull") };
		foreach (var point in points)
		{
			Child(go.transform, point.name).AddComponent<SpawnPoint>().transform.position = point.position;
		}
		interpreter.GemSpawner = go.AddComponent<GemSpawner>();
		interpreter.GemSpawner.Timeline = interpreter.Timeline;
		var config = interpreter.GemSpawner.Config = ScriptableObject.CreateInstance<GemSpawnerConfig>();
		config.RandomForce = config.RandomForceDrop = config.Torque = 0;
		config.SmallGem = config.BigGem = config.Heart = config.Charge = Gem(prefabs);
		return interpreter;
	}

	/// <summary>
	/// A gem worth one, held in place where it drops.
	/// </summary>
	public static PoolObject Gem(Transform prefabs)
	{
		var gem = Child(prefabs, "Gem");
		gem.AddComponent<Rigidbody2D>().gravityScale = 0;
		gem.AddComponent<Timeline>();
		gem.AddComponent<CircleCollider2D>().isTrigger = true;
		var pickup = gem.AddComponent<CurrencyPickup>();
		pickup.DestroyObj = gem.AddComponent<DestroyObject>();
		return gem.AddComponent<PoolObject>();
	}

	/// <summary>
	/// An enemy prefab with its parts wired as the enemy prefabs hold them; Kill ends it.
	/// </summary>
	public static Enemy Enemy(Transform prefabs, string name, float health = 1)
	{
		var go = Child(prefabs, name);
		var enemy = go.AddComponent<Enemy>();
		enemy.Timeline = go.AddComponent<Timeline>();
		enemy.Health = go.AddComponent<Health>();
		enemy.Health.Max = enemy.Health.Initial = health;
		enemy.HitArea = go.AddComponent<HitArea>();
		enemy.HitArea.Health = enemy.Health;
		enemy.Stun = go.AddComponent<Stun>();
		enemy.Stun.Timeline = enemy.Timeline;
		enemy.FlashSprite = go.AddComponent<FlashSprite>();
		enemy.GraphicRoot = Child(go.transform, "Graphic").transform;
		enemy.FlashSprite.SpriteRenderer = enemy.GraphicRoot.gameObject.AddComponent<SpriteRenderer>();
		enemy.FadeInEnemy = go.AddComponent<FadeInEnemy>();
		enemy.FadeInEnemy.Stun = enemy.Stun;
		enemy.DeathEffect = Child(prefabs, name + " Death").AddComponent<PoolObject>();
		var corpse = Child(prefabs, name + " Corpse");
		corpse.AddComponent<SpriteRenderer>();
		corpse.AddComponent<Rigidbody2D>().gravityScale = 0;
		enemy.Corpse = corpse.AddComponent<PoolObject>();
		return enemy;
	}

	/// <summary>
	/// The player prefab as the levels spawn it (PlayerBuilder), with the effects animator.
	/// </summary>
	public static Player Player(Transform prefabs)
	{
		var player = PlayerBuilder.Build(Vector3.zero, prefabs);
		player.AnimatorEffects = player.gameObject.AddComponent<Animator>();
		return player;
	}

	/// <summary>
	/// The items of src/Data/Equippables.json under their manager: as the player items prefab, or
	/// as a screen holds them.
	/// </summary>
	public static EquippableManager Equippables(Transform parent)
	{
		var manager = Child(parent, "Player Items").AddComponent<EquippableManager>();
		manager.Load(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Equippables.json")));
		return manager;
	}

	/// <summary>
	/// The level HUD: title banner, result panel, gem score and wave display.
	/// </summary>
	public static GameObject Hud(Transform prefabs)
	{
		var hud = Child(prefabs, "HUD");
		var display = Child(hud.transform, "Level Display").AddComponent<LevelDisplayUI>();
		display.Animator = display.gameObject.AddComponent<Animator>();
		display.SmallText = Add<TextMeshProUGUI>(display.transform, "Chapter");
		display.BigText = Add<TextMeshProUGUI>(display.transform, "Level");

		var result = Child(hud.transform, "Result").AddComponent<CampaignLevelResultUI>();
		var r = result.transform;
		result.Animator = result.gameObject.AddComponent<Animator>();
		result.LevelText = Add<TextMeshProUGUI>(r, "Level");
		result.GemsText = Add<Text>(r, "Gems");
		result.WaveText = Add<Text>(r, "Wave");
		result.TotalGemsText = Add<Text>(r, "Total Gems");
		result.TimeText = Add<Text>(r, "Time");
		result.TriesText = Add<Text>(r, "Tries");
		result.RetryButton = Add<Button>(r, "Retry");
		result.ExitButton = Add<Button>(r, "Exit");
		result.SubmitButton = Add<Button>(r, "Submit");

		var score = Child(hud.transform, "Score").AddComponent<CampaignScoreUI>();
		score.CurrencyText = Add<Text>(score.transform, "Gems");
		score.TotalCurrencyText = Add<Text>(score.transform, "Total");

		var waves = Child(hud.transform, "Waves").AddComponent<RogueliteWaveUI>();
		waves.Progress = Add<Slider>(waves.transform, "Progress");
		waves.WaveText = Add<Text>(waves.transform, "Wave");
		waves.FlawlessIcon = Child(waves.transform, "Flawless");
		return hud;
	}

	/// <summary>
	/// The options screen prefab, built from the widget prefabs that example/Boot.cs makes.
	/// </summary>
	public static GameObject Options(Transform prefabs)
	{
		var canvas = Child(prefabs, "Options Canvas");
		canvas.AddComponent<Canvas>();
		var options = Add<OptionsUI>(canvas.transform, "Options");
		options.Repository = Boot.Repository(prefabs);
		options.Animator = options.gameObject.AddComponent<Animator>();
		options.CanvasGroup = options.gameObject.AddComponent<CanvasGroup>();
		options.RootElement = Child(options.transform, "Root").transform;
		return canvas;
	}

	/// <summary>
	/// Deals the hit area's whole health at once, past any invulnerability, as a fall out of the
	/// level does.
	/// </summary>
	public static void Kill(HitArea area)
	{
		var hit = new GameObject("Hit").AddComponent<Damage>();
		hit.DamageType = DamageType.OutOfBounds;
		hit.Amount = area.Health.Value;
		hit.DoDamage(area);
		UnityEngine.Object.Destroy(hit.gameObject);
	}

	/// <summary>
	/// Runs frames, killing each enemy once it has faded in (and passing it to killed first), until
	/// done or the seconds have passed.
	/// </summary>
	public static void Fight(Func<bool> done, float seconds = 60, Action<Enemy> killed = null)
	{
		Run(done, seconds, () =>
		{
			foreach (var enemy in UnityEngine.Object.FindObjectsOfType<Enemy>().Where(e => e.Health.IsAlive && !e.Stun.IsStunned))
			{
				killed?.Invoke(enemy);
				Kill(enemy.HitArea);
			}
		});
	}

	/// <summary>
	/// Runs frames until done or the seconds have passed, calling each first if given.
	/// </summary>
	public static void Run(Func<bool> done, float seconds = 60, Action each = null)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
		{
			each?.Invoke();
			EngineHost.Frame();
		}
	}

	/// <summary>
	/// The save as it was last written to the slot's storage.
	/// </summary>
	public static Save Stored()
	{
		var written = ScriptableObject.CreateInstance<Save>();
		Game.Instance.Platform.Storage.Load(written, "Save" + Game.SaveSlot, (s, e) => { });
		return written;
	}

	public static T Add<T>(Transform parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	public static GameObject Child(Transform parent, string name)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go;
	}
}
