/*
 * Manages one playable level: its seeded random, generated content, bounds, live enemies and spawn
 * point choice. Activate stores the seed, loop and kill collector. It creates a Root transform for
 * generated content, fits the bounds to the camera width, starts the music and runs the generator.
 * PlayLevel holds the player at SpawnPosition while physics settles, then hands the player to the
 * camera and watches for damage; subclasses override it to run the actual play. Enemies passed to
 * RegisterEnemy are tracked in a list and counters until death or reuse, and each death is
 * reported to Game, the kill collector and UEEnemyDeath. Deactivate removes the subscriptions and
 * the generated content.
 */
using Chronos;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;


/// <summary>
/// Serializable UnityEvent subclasses so handlers can be bound in the Inspector.
/// </summary>
[Serializable]
public class UEEnemyDeath : UnityEvent<Health, Damage>
{
}

[Serializable]
public class UELevelProgress : UnityEvent<float, int, int, bool>
{
}

public class RogueliteLevel : MonoBehaviour
{
    [Header("Identity")]
    public string AreaText;
    public string LevelText;
	public string ColorScheme;
	
    [Header("Components")]
    public LevelGenerator LevelGenerator;
    public Timeline Timeline;
    public SpawnGroupManager SpawnGroupManager;

    [Header("Audio")]
    public AudioClip Music;
    [Header("Enemies")]
    public SpawnPoint[] SpawnPoints;
    public SpawnGroup[] SpawnGroups;

    /// <summary>
    /// World position that PlayLevel pins the player's rigidbody to for its first twenty physics
    /// steps.
    /// </summary>
    public Vector3 SpawnPosition = Vector3.up * 2.5f;

    public ObjectPoolClient SpawnEffect;

    [Header("Events")]
    public UnityEvent UEActivated;
    public UnityEvent UESectionStart;
    public UnityEvent UESectionEnd;

    // Generic events
    public UEEnemyDeath UEEnemyDeath;
    public UELevelProgress UELevelProgress;

    public List<Enemy> Enemies { get { return enemies; } }
    /// <summary>
    /// Live registered enemies; each is removed on death or when its pool reuses it while it is
    /// still active.
    /// </summary>
    private List<Enemy> enemies = new List<Enemy>();

    // Used to track how many enemies are in the level at once
    public int LiveEnemyCount { get { return liveEnemyCount; } }
    private int liveEnemyCount = 0;
    public int KilledEnemyCount { get { return killedEnemyCount; } }
    private int killedEnemyCount = 0;

    /// <summary>
    /// Returns the first listed enemy only when exactly one is alive, relying on the list and
    /// liveEnemyCount staying in step.
    /// </summary>
    public Enemy LastEnemy { get { return liveEnemyCount != 1 ? null : enemies.First(); } }
    public bool Flawless { get { return flawless; } }
    public XRandom Random;

    protected LevelBounds bounds;
    public LevelBounds Bounds { get { return bounds; } }

    protected bool flawless = false;

    /// <summary>
    /// Most recent spawn points first, kept to at most four, so SPWeight can push recently used
    /// points to the back.
    /// </summary>
    LinkedList<SpawnPoint> lastSpawnPoints = new LinkedList<SpawnPoint>();
    protected Transform root;
    protected int seed;
    protected int loop;
	
	private IKillStatCollector killStatCollector;
	private ColorScheme colorScheme;
	
    public IEnumerator Activate(int seed, int loop, IKillStatCollector killStatCollector)
    {
        Debug.Log("Activating level " + gameObject.name + " (" + seed + ")");
        this.seed = seed;
        this.loop = loop;
		this.killStatCollector = killStatCollector;
        Random = new XRandom(seed);

        // Parent for all generated content; Deactivate destroys it, and the next Activate creates
        // a new one.
        root = new GameObject("Root").transform;
        root.SetParent(transform);

        bounds = GetComponent<LevelBounds>();
		
		Game.Instance.ColorReduction.Changed += SetupColors;
		// colorScheme is only looked up in PlayLevel, so on the first activation this call has no
		// effect.
		SetupColors();
		
		var cameraFollow = Game.Instance.GameCamera.GetComponent<CameraFollow>();
        // Widths are replaced with the camera follow width, and heights are kept. Platforms and
        // spawn points get 2 units less per side: a Width of 10 gives a camera box 20 wide and a
        // platform box 16 wide.
        Bounds.Camera = new Bounds(Bounds.Camera.center, new Vector2(cameraFollow.Width, Bounds.Camera.extents.y) * 2);
        Bounds.Level = new Bounds(Bounds.Level.center, new Vector2(cameraFollow.Width, Bounds.Level.extents.y) * 2);
        Bounds.Platforms = new Bounds(Bounds.Platforms.center, new Vector2(cameraFollow.Width - 2.0f, Bounds.Platforms.extents.y) * 2);
        Bounds.SpawnPoints = new Bounds(Bounds.SpawnPoints.center, new Vector2(cameraFollow.Width - 2.0f, Bounds.SpawnPoints.extents.y) * 2);

        Game.Instance.GameCamera.GetComponent<CameraFollow>().Bounds = Bounds.Camera;
        MusicManager.CrossFade(Music, false);

        if (SpawnGroupManager != null)
        {
            SpawnGroupManager.Initalize(this);
        }

        if (LevelGenerator != null)
        {
            // The generator gets its own XRandom, seeded with one draw from the level's Random, so
            // the level's Random is advanced only once, however much generation draws.
            yield return LevelGenerator.Generate(new XRandom(Random.Int()), root);
        }

        // Events
        UEActivated.Invoke();
    }
	
	/// <summary>
	/// Applies the scheme's colours only when colour reduction is set to Auto and a scheme was
	/// found.
	/// </summary>
	public virtual void SetupColors()
	{
		if (Game.Instance.ColorReduction.Auto && colorScheme != null)
		{
			Game.Instance.ColorReduction.SetColors(colorScheme.Colors);
		}
	}

	private void OnDestroy()
	{
		Game.Instance.ColorReduction.Changed -= SetupColors;
	}

    public void Deactivate()
    {
        if (Player.Instance != null)
            Player.Instance.Health.Hurt -= PlayerHurt;
        gameObject.SetActive(false);

        Game.Instance.ColorReduction.Changed -= SetupColors;

        if (LevelGenerator != null)
        {
            LevelGenerator.Clear();
        }

        if (root != null)
        {
            Destroy(root.gameObject);
        }
    }

    // Waits for the player to be ready and returns when the level is completed
    public virtual IEnumerator PlayLevel()
    {
        // Looks up, by Name, the ColorScheme among the objects currently active; it stays null if
        // none match.
        colorScheme = FindObjectsOfType<ColorScheme>().ToList().Find(d => d.Name == ColorScheme);
		
		if (colorScheme != null)
		{
			// Activate has already subscribed it; taken off first so that it is on once.
			Game.Instance.ColorReduction.Changed -= SetupColors;
			Game.Instance.ColorReduction.Changed += SetupColors;
			SetupColors();
		}
		
        yield return new WaitForFixedUpdate();

        var player = Player.Instance;
        player.Rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
        // Wait a few frames for everything to get situated
        for (int i = 0; i < 10; ++i)
        {
            yield return new WaitForFixedUpdate();
            player.Rigidbody2D.velocity = Vector2.zero;
            player.Rigidbody2D.Sleep();
            player.Rigidbody2D.position = SpawnPosition;
        }

        for (int i = 0; i < 10; ++i)
        {
            yield return new WaitForFixedUpdate();
            player.Rigidbody2D.velocity = Vector2.zero;
            player.Rigidbody2D.position = SpawnPosition;
            player.Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            player.Rigidbody2D.WakeUp();
        }
        Game.Instance.CameraFollow.Follow = player.transform;

        // Deactivate removes this handler, so the flawless state only tracks damage within this
        // level.
        Player.Instance.Health.Hurt += PlayerHurt;

        // Just an extra bit
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Each call adds one to the live count and adds two subscriptions, a health handler and a
    /// despawn handler; the death and reuse paths remove them.
    /// </summary>
    public void RegisterEnemy(PoolObject poolObject)
    {
        liveEnemyCount++;
        var health = poolObject.GetComponent<Health>();
        health.HealthChanged += EnemyHealthChanged;
        var enemy = health.gameObject.GetComponent<Enemy>();
        enemy.DespawnDetails += EnemyReset;

        enemies.Add(enemy);
        SpawnEffect.Instantiate(poolObject.transform.position, SpawnEffect.Prefab.transform.rotation, null);
    }

    /// <summary>
    /// The despawn handler is always removed. A kill is counted here, with null Damage, only when
    /// the pool reuses an enemy that is still active; a normal death has already been counted by
    /// EnemyKilled.
    /// </summary>
    private void EnemyReset(PoolObject poolObject, bool reuseOfActive)
    {
        var enemy = poolObject.GetComponent<Enemy>();
        poolObject.DespawnDetails -= EnemyReset;
        if (reuseOfActive)
        {
            enemy.Health.HealthChanged -= EnemyHealthChanged;
            enemies.Remove(enemy);
            liveEnemyCount--;
            killedEnemyCount++;
            UEEnemyDeath.Invoke(enemy.Health, null);
        }
    }

    private void EnemyHealthChanged(Health health, float delta, Damage source)
    {
        if (!health.IsAlive)
        {
            Game.Instance.OnEnemyKilled(health, delta, source);
			
			if (killStatCollector != null)
			{
				killStatCollector.IncreaseKills();
				
				// A kill counts as a stomp only when the damage source equals the player's stomp
				// damage.
				if (source != null && Player.Instance != null && source == Player.Instance.StompAction.Damage)
				{
					killStatCollector.IncreaseStompKills();
				}
			}
            EnemyKilled(health);
            UEEnemyDeath.Invoke(health, source);
        }
    }

    public virtual void EnemyKilled(Health health)
    {
        health.HealthChanged -= EnemyHealthChanged;
        liveEnemyCount--;
        killedEnemyCount++;
        enemies.Remove(health.gameObject.GetComponent<Enemy>());

        UpdateProgress();
    }

    /// <summary>
    /// Measured in the level's Timeline time, so it follows that timeline's time scale. It checks
    /// each frame and ends one frame after the live count reaches zero, or after the given time has
    /// passed.
    /// </summary>
    public IEnumerator WaitForSecondsOrAllEnemiesDead(float seconds)
    {
        var startTime = Timeline.time;
        while (Timeline.time - startTime < seconds)
        {
            if (LiveEnemyCount == 0)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /** OVERRIDABLE **/

    public virtual int SPWeight(SpawnPoint sp)
    {
        // Weights are 0–999 at random, plus 30000 for any of the last four points used. Recent
        // points therefore always sort after the other points, e.g. 999 beats 30000.
        return Random.Range(0, 1000) + (lastSpawnPoints.Contains(sp) ? 30000 : 0);
    }

    public SpawnPoint RandomSpawnPoint()
    {
        // Throws if SpawnPoints is empty.
        var sp = SpawnPoints.OrderBy(s => SPWeight(s)).First();
        lastSpawnPoints.AddFirst(sp);
        if (lastSpawnPoints.Count > 4)
            lastSpawnPoints.RemoveLast();

        return sp;
    }

    public SpawnPoint RandomSpawnPoint(SpawnPointFilter filter)
    {
        // If no point passes the filter, the first spawn point is used anyway, ignoring the
        // filter.
        var spawnPoints = SpawnPoints.Where(sp => filter(sp)).OrderBy(sp => SPWeight(sp)).ToList();
        var spawnPoint = spawnPoints.FirstOrDefault();
        if (spawnPoint == null)
            spawnPoint = SpawnPoints.First();

        lastSpawnPoints.AddFirst(spawnPoint);
        if (lastSpawnPoints.Count > 4)
            lastSpawnPoints.RemoveLast();

        return spawnPoint;
    }

    public virtual void PlayerHurt()
    {
        flawless = false;
        UpdateProgress();
    }

    public virtual void OnSectionStart()
    {
        flawless = true;
        // Counters are reset for each section, so the kill and live counts cover only the current
        // section.
        killedEnemyCount = 0;
        liveEnemyCount = 0;
        UESectionStart.Invoke();
        UpdateProgress();
    }

    public virtual void OnSectionEnd()
    {
        UESectionEnd.Invoke();
        UpdateProgress();
    }

    /// <summary>
    /// Called on damage, kills and section changes; the base version does nothing.
    /// </summary>
    public virtual void UpdateProgress()
    {
        // To be implemented in Subclasses
    }
}
