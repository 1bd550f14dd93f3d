using System;
using System.Collections.Generic;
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
	/// A campaign level whose script spawns at the given points, by default "Left" and "Right" at
	/// the player's feet, so the player collects the gems of the enemies killed there. "Skull" is
	/// the script's enemy.
	/// </summary>
	public static CampaignLevel Campaign(string script)
	{
		return Campaign<CampaignLevel>(script);
	}

	public static T Campaign<T>(string script, params (string name, Vector3 position)[] points) where T : CampaignLevel
	{
		if (points.Length == 0)
		{
			points = new[] { ("Left", Floor + new Vector3(0, 0.5f, 0)), ("Right", Floor + new Vector3(0.3f, 0.5f, 0)) };
		}
		var root = Root("Level");
		var level = root.AddComponent<T>();
		level.Timeline = root.AddComponent<Timeline>();
		level.PlayerSpawnPosition = Floor;
		var prefabs = Prefabs();
		level.ObjectPoolsPrefab = Boot.Child(prefabs, "Object Pools");
		level.PlayerItemsPrefab = Equippables(prefabs).gameObject;
		level.HUDPrefab = Hud(prefabs);
		level.OptionsPrefab = Options(prefabs);
		level.PlayerPrefab = Player(prefabs);
		level.Interpreter = Interpreter(root.transform, prefabs, script, points);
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
	/// The spawn script with its enemy repository ("Skull"), the named spawn points, and its gem
	/// spawner.
	/// </summary>
	public static LevelSpawnInterpreter Interpreter(Transform parent, Transform prefabs, string script, params (string name, Vector3 position)[] points)
	{
		var go = Boot.Child(parent, "Spawn Interpreter");
		var interpreter = go.AddComponent<LevelSpawnInterpreter>();
		interpreter.Instructions = new TextAsset(script);
		interpreter.Timeline = go.AddComponent<Timeline>();
		interpreter.SpawnEffect = Boot.Child(prefabs, "Spawn Effect").AddComponent<PoolObject>();
		interpreter.EnemyRepository = ScriptableObject.CreateInstance<EnemyRepository>();
		interpreter.EnemyRepository.Enemies = new Dictionary<string, Enemy> { ["Skull"] = Enemy(prefabs, "Skull") };
		foreach (var point in points)
		{
			Boot.Child(go.transform, point.name).AddComponent<SpawnPoint>().transform.position = point.position;
		}
		interpreter.GemSpawner = GemSpawner(go, prefabs, interpreter.Timeline);
		return interpreter;
	}

	/// <summary>
	/// A gem spawner on go whose gems, hearts and charges stay where the enemy died.
	/// </summary>
	public static GemSpawner GemSpawner(GameObject go, Transform prefabs, Timeline timeline)
	{
		var spawner = go.AddComponent<GemSpawner>();
		spawner.Timeline = timeline;
		var config = spawner.Config = ScriptableObject.CreateInstance<GemSpawnerConfig>();
		config.RandomForce = config.RandomForceDrop = config.Torque = 0;
		config.SmallGem = config.BigGem = Gem(prefabs);
		config.Heart = Pickup<HealthPickup>(prefabs, "Heart");
		config.Charge = Pickup<ChargePickup>(prefabs, "Charge");
		return spawner;
	}

	/// <summary>
	/// A gem worth one, held in place where it drops.
	/// </summary>
	public static PoolObject Gem(Transform prefabs)
	{
		return Pickup<CurrencyPickup>(prefabs, "Gem");
	}

	/// <summary>
	/// A pickup of type T on a weightless body, gone once collected.
	/// </summary>
	public static PoolObject Pickup<T>(Transform prefabs, string name) where T : BasePickup
	{
		var go = Boot.Child(prefabs, name);
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		go.AddComponent<Timeline>();
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		var pickup = go.AddComponent<T>();
		pickup.DestroyObj = go.AddComponent<DestroyObject>();
		pickup.PickupClip = Boot.Clip(name);
		return go.AddComponent<PoolObject>();
	}


	/// <summary>
	/// An enemy prefab with its parts wired as the enemy prefabs hold them; Kill ends it.
	/// </summary>
	public static Enemy Enemy(Transform prefabs, string name, float health = 1)
	{
		return Enemy<Enemy>(prefabs, prefabs, name, health);
	}

	/// <summary>
	/// An enemy of type T under parent (a boss stands in the scene), its hit area a trigger box,
	/// its death effect and corpse prefabs under prefabs.
	/// </summary>
	public static T Enemy<T>(Transform parent, Transform prefabs, string name, float health) where T : Enemy
	{
		var go = Boot.Child(parent, name);
		var enemy = go.AddComponent<T>();
		enemy.Timeline = go.AddComponent<Timeline>();
		enemy.Health = go.AddComponent<Health>();
		enemy.Health.Max = enemy.Health.Initial = health;
		enemy.HitArea = go.AddComponent<HitArea>();
		enemy.HitArea.Health = enemy.Health;
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		enemy.Stun = go.AddComponent<Stun>();
		enemy.Stun.Timeline = enemy.Timeline;
		enemy.FlashSprite = go.AddComponent<FlashSprite>();
		enemy.GraphicRoot = Boot.Child(go.transform, "Graphic").transform;
		enemy.FlashSprite.SpriteRenderer = enemy.GraphicRoot.gameObject.AddComponent<SpriteRenderer>();
		enemy.FadeInEnemy = go.AddComponent<FadeInEnemy>();
		enemy.FadeInEnemy.Stun = enemy.Stun;
		enemy.DeathEffect = Boot.Child(prefabs, name + " Death").AddComponent<PoolObject>();
		var corpse = Boot.Child(prefabs, name + " Corpse");
		corpse.AddComponent<SpriteRenderer>();
		corpse.AddComponent<Rigidbody2D>().gravityScale = 0;
		enemy.Corpse = corpse.AddComponent<PoolObject>();
		return enemy;
	}

	/// <summary>
	/// A projectile prefab: a weightless body whose trigger deals damage to the hit area it enters.
	/// </summary>
	public static ProjectilePoolObject Shot(Transform prefabs, string name, float damage = 1)
	{
		var go = Boot.Child(prefabs, name);
		var shot = go.AddComponent<ProjectilePoolObject>();
		shot.Rigidbody2D = go.AddComponent<Rigidbody2D>();
		shot.Rigidbody2D.gravityScale = 0;
		shot.Timeline = go.AddComponent<Timeline>();
		shot.Damage = go.AddComponent<Damage>();
		shot.Damage.Amount = damage;
		shot.DamageArea = go.AddComponent<DamageArea>();
		shot.DamageArea.Damage = shot.Damage;
		var area = go.AddComponent<CircleCollider2D>();
		area.isTrigger = true;
		area.radius = 0.25f;
		shot.ParticleSystem = Boot.Add<ParticleSystem>(go.transform, "Particles");
		shot.SpriteRenderer = go.AddComponent<SpriteRenderer>();
		shot.SpriteRendererGlow = Boot.Add<SpriteRenderer>(go.transform, "Glow");
		shot.HitEffect = Boot.Child(prefabs, name + " Hit").AddComponent<PoolObject>();
		return shot;
	}

	/// <summary>
	/// The player prefab as the levels spawn it (PlayerBuilder), with the effects animator and the
	/// flashing sprite, its muzzle in front of its body.
	/// </summary>
	public static Player Player(Transform prefabs)
	{
		var player = PlayerBuilder.Build(Vector3.zero, prefabs);
		player.ProjectileSource.localPosition = new Vector3(0.8f, 0.5f, 0);
		player.AnimatorEffects = player.gameObject.AddComponent<Animator>();
		player.FlashSprite = player.gameObject.AddComponent<FlashSprite>();
		player.FlashSprite.SpriteRenderer = player.gameObject.AddComponent<SpriteRenderer>();
		return player;
	}

	/// <summary>
	/// A trigger area of the given size standing on the floor at x.
	/// </summary>
	public static TriggerArea Trigger(Transform parent, string name, float x, Vector2 size)
	{
		var area = Boot.Add<TriggerArea>(parent, name);
		area.transform.position = Floor + new Vector3(x, size.y / 2, 0);
		var box = area.gameObject.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = true;
		return area;
	}

	/// <summary>
	/// The items of src/Data/Equippables.json under their manager: as the player items prefab, or
	/// as a screen holds them. The weapons and the Nova fire a shot kept inactive beside them.
	/// </summary>
	public static EquippableManager Equippables(Transform parent)
	{
		var manager = Boot.Child(parent, "Player Items").AddComponent<EquippableManager>();
		manager.Load(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Equippables.json")));
		var shots = Boot.Child(manager.transform, "Shots");
		shots.SetActive(false);
		var shot = Shot(shots.transform, "Player Shot", 5);
		foreach (var weapon in manager.GetComponentsInChildren<Weapon>(true))
		{
			weapon.Projectile = shot;
		}
		var nova = manager.GetComponentInChildren<NovaUltimate>(true);
		nova.ProjectilePool = nova.gameObject.AddComponent<ObjectPoolClient>();
		nova.ProjectilePool.Prefab = shot;
		return manager;
	}

	/// <summary>
	/// The level HUD: title banner, result panel, gem score and wave display.
	/// </summary>
	public static GameObject Hud(Transform prefabs)
	{
		var hud = Boot.Child(prefabs, "HUD");
		hud.AddComponent<Canvas>();
		var display = Boot.Child(hud.transform, "Level Display").AddComponent<LevelDisplayUI>();
		display.Animator = display.gameObject.AddComponent<Animator>();
		display.SmallText = Boot.Add<TextMeshProUGUI>(display.transform, "Chapter");
		display.BigText = Boot.Add<TextMeshProUGUI>(display.transform, "Level");

		var result = Boot.Child(hud.transform, "Result").AddComponent<CampaignLevelResultUI>();
		var r = result.transform;
		result.Animator = result.gameObject.AddComponent<Animator>();
		result.LevelText = Boot.Add<TextMeshProUGUI>(r, "Level");
		result.GemsText = Boot.Add<Text>(r, "Gems");
		result.WaveText = Boot.Add<Text>(r, "Wave");
		result.TotalGemsText = Boot.Add<Text>(r, "Total Gems");
		result.TimeText = Boot.Add<Text>(r, "Time");
		result.TriesText = Boot.Add<Text>(r, "Tries");
		result.RetryButton = Boot.Add<Button>(r, "Retry");
		result.ExitButton = Boot.Add<Button>(r, "Exit");
		result.SubmitButton = Boot.Add<Button>(r, "Submit");

		var score = Boot.Child(hud.transform, "Score").AddComponent<CampaignScoreUI>();
		score.CurrencyText = Boot.Add<Text>(score.transform, "Gems");
		score.TotalCurrencyText = Boot.Add<Text>(score.transform, "Total");

		var waves = Boot.Child(hud.transform, "Waves").AddComponent<RogueliteWaveUI>();
		waves.Progress = Boot.Add<Slider>(waves.transform, "Progress");
		waves.WaveText = Boot.Add<Text>(waves.transform, "Wave");
		waves.FlawlessIcon = Boot.Child(waves.transform, "Flawless");
		return hud;
	}

	/// <summary>
	/// A leaderboard under parent (a HUD or a death screen), with its row prefab under prefabs.
	/// </summary>
	public static LeaderboardUI Leaderboard(Transform parent, Transform prefabs)
	{
		var board = Boot.Add<LeaderboardUI>(parent, "Leaderboard");
		var l = board.transform;
		board.Animator = board.gameObject.AddComponent<Animator>();
		board.Entries = (RectTransform)Boot.Child(l, "Entries").transform;
		board.EntriesCanvasGroup = board.Entries.gameObject.AddComponent<CanvasGroup>();
		board.Loading = Boot.Add<TextMeshProUGUI>(l, "Loading");
		board.Submitting = Boot.Add<TextMeshProUGUI>(l, "Submitting");
		board.TitleText = Boot.Add<TextMeshProUGUI>(l, "Title");
		var row = board.EntryPrefab = Boot.Add<LeaderboardEntryUI>(prefabs, "Entry");
		row.Background = row.gameObject.AddComponent<Image>();
		row.Rank = Boot.Add<Text>(row.transform, "Rank");
		row.Name = Boot.Add<TextMeshProUGUI>(row.transform, "Name");
		row.Score = Boot.Add<Text>(row.transform, "Score");
		return board;
	}

	/// <summary>
	/// The options screen prefab, built from the widget prefabs that example/Boot.cs makes.
	/// </summary>
	public static GameObject Options(Transform prefabs)
	{
		return Boot.Options(prefabs, Boot.Repository(prefabs)).transform.parent.gameObject;
	}

	/// <summary>
	/// The HUD copy's result panel with its buttons wired, as the prefab's inspector wires them;
	/// call it once a level.
	/// </summary>
	public static CampaignLevelResultUI ResultPanel()
	{
		var result = UnityEngine.Object.FindObjectOfType<CampaignLevelResultUI>();
		result.RetryButton.onClick.AddListener(result.DoRetry);
		result.ExitButton.onClick.AddListener(result.DoGoToMap);
		return result;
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
	/// Holds the key down until done or the seconds have passed, then lets it go.
	/// </summary>
	public static void Hold(InControl.Key key, Func<bool> done, float seconds = 20)
	{
		InControl.InputManager.SetKey(key, true);
		Run(done, seconds);
		InControl.InputManager.SetKey(key, false);
		EngineHost.Frame();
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
}
