/*
 * Runs the endless lava-climb mode: segments of spawnable pool objects stacked at fixed heights, a
 * rising lava floor, recycled side walls, a score, and leaderboard markers. The game mode's
 * Sequence coroutine drives each fixed step, moves the current BounceSegment forward by player
 * height, and calls only that segment's Update. Spawning goes through two shared position lists. A
 * despawning object queues a new position in both, the current segment turns the front of
 * DespawnPositions into a spawn effect and then a fresh object, and SpawnPositions gives the
 * height for the next one. When the player is gone, the run's stats are saved, posted and shown.
 */
using UnityEngine;
using Sirenix.Serialization;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using InControl;

[Serializable]
public class BounceSegment {
	/// <summary>
	/// The height at which the player enters this segment. OnValidate sets it to SegmentHeight
	/// times the segment's index.
	/// </summary>
	public float Start;
	public int Chapter;
	public ColorScheme ColorScheme;

	public PoolObject[] PoolObjects;

	private BounceArenaGameMode gameMode;
	private XRandom random;
	private List<ObjectPool> objectPools;
	private ObjectPool spawnEffectPool;

	/// <summary>
	/// Must run before Spawn or Update. It creates one pool per PoolObjects entry and only looks up
	/// the PlatformSpawnEffect pool, which Sequence creates before calling this.
	/// </summary>
	public void Initialize(BounceArenaGameMode gameMode, XRandom random) {
		this.gameMode = gameMode;
		this.random = random;
		spawnEffectPool = ObjectPoolManager.GetPool(gameMode.PlatformSpawnEffect);
		objectPools = PoolObjects.Select(d => {
			ObjectPoolManager.CreatePool(d);
			return ObjectPoolManager.GetPool(d);
		}).ToList();
	}

	/// <summary>
	/// Spawns from a randomly chosen pool. Enemies start at 2 health, or at their max if that is
	/// lower, Fester and Cougher can shoot at once, and the despawn hook keeps the spawn chain
	/// going.
	/// </summary>
	public void Spawn(Vector3 position) {
		var instance = random.Item(objectPools).Instantiate(position, Quaternion.identity, null);
		if (instance is Enemy enemy) {
			enemy.Health.Initial = Mathf.Min(enemy.Health.Max, 2f);
			enemy.Health.HealthChanged += OnEnemyHealthChanged;
		}
		if (instance is Fester fester) {
			fester.ShootCooldown.MakeReady();
		}
		if (instance is Cougher cougher) {
			cougher.ShootCooldown.MakeReady();
		}
		instance.DespawnDetails += OnDespawn;
	}

	/// <summary>
	/// On death it counts a kill, plus a stomp kill when the damage is the player's stomp damage.
	/// It then unsubscribes, so the next Spawn of the same pooled enemy does not add a second
	/// handler.
	/// </summary>
	private void OnEnemyHealthChanged(Health health, float delta, Damage source) {
		if (!health.IsAlive)
		{
			if (source != null && Player.Instance != null && source == Player.Instance.StompAction.Damage) {
				gameMode.AddStompKill();
			}
			health.HealthChanged -= OnEnemyHealthChanged;
			gameMode.AddKill();
		}
	}

	/// <summary>
	/// Takes at most one queued position per call, which is one per fixed step of Sequence. A
	/// position less than 6 above the lava is raised by 6, and so is every position still queued,
	/// keeping their spacing; for example, with the lava at 10, a queued y of 14 becomes 20.
	/// </summary>
	public void Update() {
		if (gameMode.DespawnPositions.Count > 0) {
			var position = gameMode.DespawnPositions[0];
			gameMode.DespawnPositions.RemoveAt(0);
			if (position.y < gameMode.Lava.transform.position.y + 6) {
				position.y += 6;
				for (int i = 0; i < gameMode.DespawnPositions.Count; i++) {
					gameMode.DespawnPositions[i] += Vector3.up * 6;
				}
			}
			// The object appears only after the 0.75 s spawn effect, through the closure over
			// position.
			gameMode.StartCoroutine(gameMode.SpawnEffect(position, spawnEffectPool, () => Spawn(position)));
		}
	}

	/// <summary>
	/// Each despawn queues one replacement at a random x, 3 above the highest spawn height so far,
	/// or above this object's height if there is none. For example, a highest spawn of 18 gives y =
	/// 21.
	/// </summary>
	private void OnDespawn(PoolObject poolObject, bool reuseOfActive) {
		poolObject.DespawnDetails -= OnDespawn;
		var height = gameMode.SpawnPositions.Count > 0 ? gameMode.SpawnPositions.Max(d => d.y) : poolObject.transform.position.y;
		var position = new Vector3(random.Range(-5, 5), height + 3, 0);
		gameMode.DespawnPositions.Add(position);
		gameMode.SpawnPositions.Add(position);
	}
}

public class BounceArenaGameMode : StoreConsumer<Save>
{
	public Chronos.Timeline Timeline;
	public Lava Lava;
	public PoolObject PlatformSpawnEffect;
	public PoolObject ExplosionEffect;
	public Weapon[] Weapons;
	public Transform CameraTarget;
	public OptionsUI OptionsUI;
	public Transform ChapterMarkerPrefab;
	public DeathScreenUI DeathScreenUI;

	public float LavaRiseSpeed = 1f;
	public float LavaRiseAcceleration = 1f;
	public Transform WorldBounds;
	public AudioClip Music;
	public List<Transform> Walls;

	public List<BounceSegment> Segments;
	[OdinSerialize]
	public List<List<PoolObject>> PoolObjectSegments;
	public List<ColorScheme> ColorSchemes;
	public List<ColorScheme> RandomColorSchemes;
	/// <summary>
	/// Queue of positions waiting to spawn. Sequence drops entries at or below the lava on each
	/// step.
	/// </summary>
	public List<Vector3> DespawnPositions = new List<Vector3>();
	/// <summary>
	/// Every spawn position so far. Only its highest y is read, so that new spawns stack above it.
	/// </summary>
	public List<Vector3> SpawnPositions = new List<Vector3>();
	public float SegmentHeight = 32;
	public Text ScoreText;
	public Text HighScoreText;

	private OptionsUI optionsUI;

	private Save save;
	private Options options;
	private int score;
	private int highScore;
	/// <summary>
	/// Set once the player exists. Until then FixedUpdate will not open the options.
	/// </summary>
	private bool canPause;
	/// <summary>
	/// Seconds the options menu has been non-interactable. It resets to zero while the menu is
	/// open.
	/// </summary>
	private float showOptionsTimer;
	private int kills;
	private int stompKills;

	/// <summary>
	/// Rebuilds Segments from PoolObjectSegments on each inspector validation, so edits made to
	/// Segments directly are replaced. Every three segments share a chapter and its ColorSchemes
	/// entry, so ColorSchemes needs one entry per three segments. For example, index 4 gives
	/// chapter 1 and Start 128 at the default height of 32.
	/// </summary>
	private void OnValidate() {
		Segments = new List<BounceSegment>();
		var i = 0;
		foreach (var segmentPoolObjects in PoolObjectSegments) {
			var chapter = Mathf.FloorToInt(i / 3);
			var objects = segmentPoolObjects.ToList();
			var segment = new BounceSegment {
				Chapter = chapter,
				PoolObjects = objects.ToArray(),
				Start = SegmentHeight * i,
				ColorScheme = ColorSchemes[chapter]
			};
			Segments.Add(segment);
			i += 1;
		}
	}

	void Awake()
	{
		MusicManager.CrossFade(Music, true);
		ScoreText.text = "";
		HighScoreText.text = "";
		Game.Instance.WorldCanvas = GetComponent<Canvas>();
		optionsUI = Instantiate(OptionsUI);
		// Reshapes the options menu into four items: the first child as a relabelled back item, a
		// retry button, the remaining root group, and the last child as the exit item.
		optionsUI.BeforeInstantiate = root => {
			root.ForceVisible = false;
			var exit = root.Children.Last();
			var back = root.Children.First();
			root.Children.Remove(exit);
			root.Children.Remove(back);
			back.LocalizationId = "campaign_level_menu_back";
			var locId = "arcade_level_menu";
			var list = new List<HierarchyItem>();
			list.Add(back);
			list.Add(new HierarchyButton("arcade_level_menu_retry", b => {
				Game.Instance.FadeThenLoadScene("Bounce Arena", "arcade");
			}, true));
			list.Add(root);
			list.Add(exit);
			return new HierarchyGroup(locId, list, true);
		};
		// PostStats runs once on the next scene load, because the handler removes itself first.
		Game.Instance.BeforeSceneLoad += OnBeforeSceneLoad;
	}

	private void OnBeforeSceneLoad(string scene)
	{
		Game.Instance.BeforeSceneLoad -= OnBeforeSceneLoad;
		PostStats();
	}

	public override void InitializeStore(Save s) {
		base.InitializeStore(s);
		save = s;
		// highScore starts from the saved Lava Climb record, and SetScore raises it during the
		// run.
		highScore = save.GetOrCreateHighscoreData("Lava Climb").Score;
		StartCoroutine(Sequence(save));
		StoreManager.Load("Options", (o, e) => {
			options = o as Options;
			// Markers are only added when online leaderboards are enabled and the network is
			// connected.
			if (!options.OnlineLeaderboards || !Game.Instance.Platform.IsNetworkConnected()) return;
			var leaderboard = Instantiate(Game.Instance.Platform.Leaderboard);
			leaderboard.Initialize("Lava Climb", success => {
				if (!success) return;
				// names and labels are shared by the friends and global loads, so a player listed
				// in both gets one marker. Equal scores also share one marker: with A and then B
				// both at 120, the suffix becomes "B, A" followed by the white 120.
				var names = new List<string>();
				var labels = new Dictionary<int, LocalizedTextUI>();
				LeaderboardEntriesHandler leaderboardHandler = (entries, error) => {
					if (error) return;
					foreach (var entry in entries) {
						if (!names.Contains(entry.Name)) {
							if (labels.ContainsKey(entry.Score)) {
								labels[entry.Score].Suffix = entry.Name + ", " + labels[entry.Score].Suffix;
								labels[entry.Score].SetKey("");
							} else {
								labels.Add(entry.Score, AddHighscoreMarker(entry.Name, entry.Score));
							}
							names.Add(entry.Name);
						}
					}
				};
				leaderboard.LoadEntriesFriends(leaderboardHandler, true);
				leaderboard.LoadEntriesGlobal(leaderboardHandler, true);
			});
		});
	}

	private LocalizedTextUI AddHighscoreMarker(string name, int score)
	{
		// Markers sit at a height equal to the score, since the score is the floored height the
		// player reached.
		var marker = Instantiate(ChapterMarkerPrefab, Vector3.up * score, Quaternion.identity, transform);
		var label = marker.GetComponentInChildren<LocalizedTextUI>();
		label.Suffix = string.Format("{0} <color=#FFFFFF>{1}</color>", name, score);
		label.SetKey("");
		return label;
	}

	/// <summary>
	/// Runs the whole round: setup, one loop pass per fixed step while the player lives, then the
	/// end of the run. It reads Segments[0], so Segments must already exist.
	/// </summary>
	IEnumerator Sequence(Save save) {
		var random = new XRandom(1337);
		ObjectPoolManager.CreatePool(PlatformSpawnEffect);
		Game.Instance.FadeIn();
		foreach (var seg in Segments) {
			seg.Initialize(this, random);
		}
		var segment = Segments[0];
		if (Game.Instance.ColorReduction.Auto) {
			Game.Instance.ColorReduction.SetColors(segment.ColorScheme.Colors);
		}
		// Five starting spawns, 3.5 apart, from y = 4 to y = 18. Mathf.Min(i, 1) sets x to zero
		// for the first one, so the lowest spawn is centred.
		for (var i = 0; i < 5; i++) {
			var position = new Vector3(random.Range(-4, 4) * Mathf.Min(i, 1), i * 3.5f + 4, 0);
			DespawnPositions.Add(position);
			SpawnPositions.Add(position);
		}
		Player player = null;
		WaitForPlayer.Wait(p => player = p);
		while (player == null) yield return null;
		Game.Instance.CameraFollow.Bounds = new Bounds(Vector3.zero, Vector3.up * 1000000f);
		Game.Instance.CameraFollow.Follow = player.transform.Find("Above");
		var gameClock = Game.Instance.GameClock;
		// Queues a spawn at the origin. Update lifts it, and the rest of the queue, if it is less
		// than 6 above the lava.
		DespawnPositions.Add(Vector3.zero);
		canPause = true;
		var speed = 0f;
		var lastRandomColorScheme = 0f;
		var startRunTime = Timeline.time;
		var wallRandom = new XRandom(random.Int());
		while (player != null) {
			// The score only rises; it is the best floored height so far.
			SetScore(Mathf.Max(score, Mathf.FloorToInt(player.transform.position.y)));
			// Lava speed ramps up linearly to LavaRiseSpeed and then holds. The lava is also
			// pulled up whenever it falls more than 12 below the player.
			if (speed < LavaRiseSpeed) {
				speed = Mathf.Min(LavaRiseSpeed, speed + LavaRiseAcceleration * gameClock.fixedDeltaTime);
			}
			Lava.transform.position += Vector3.up * speed * gameClock.fixedDeltaTime;
			if (Lava.transform.position.y < player.transform.position.y - 12) {
				Lava.transform.position = Vector3.up * (player.transform.position.y - 12);
			}
			for (int i = 0; i < Walls.Count; i++) {
				var wall = Walls[i];
				// A wall that drops 3 below the lava jumps 60 up on the same side, where an x of 0
				// counts as the left side. Its new x is either about ±8 or, half the time by
				// wallRandom, ±100.
				if (wall.position.y < Lava.transform.position.y - 3) {
					var side = wall.position.x > 0 ? 1 : -1;
					var x = side * (random.Range(-1, 1) + 8);
					if (wallRandom.Float() < 0.5f) {
						x = side * 100;
					}
					wall.position = new Vector3(x, wall.position.y + 60, 0);
				}
			}
			var oldSegment = segment;
			// OnValidate builds Segments in ascending Start order, so this picks the lowest higher
			// segment the player has reached. The segment advances at most once per step.
			foreach (var s in Segments) {
				if (s.Start > oldSegment.Start && player.transform.position.y >= s.Start) {
					segment = s;
					break;
				}
			}
			// In the last segment, the color scheme changes at random at most once per second of
			// Timeline time. Before the last segment, colors change only when the segment changes.
			if (segment == Segments.Last() && Timeline.time - lastRandomColorScheme > 1f) {
				if (Game.Instance.ColorReduction.Auto) {
					Game.Instance.ColorReduction.SetColors(random.Item(RandomColorSchemes).Colors);
				}
				lastRandomColorScheme = Timeline.time;
			} else if (oldSegment != segment && Game.Instance.ColorReduction.Auto) {
				Game.Instance.ColorReduction.SetColors(segment.ColorScheme.Colors);
			}
			// Queued spawns at or under the lava are discarded.
			DespawnPositions = DespawnPositions.Where(d => d.y > Lava.transform.position.y).ToList();
			// Only the current segment spawns, but despawns from any segment feed the shared
			// queue.
			segment.Update();
			yield return new WaitForFixedUpdate();
		}
		// Together with the Max below, the saved bounce record ends as the largest of itself,
		// highScore and this run's score.
		if (highScore > save.BounceHighscore)
		{
			save.BounceHighscore = highScore;
		}
		ScoreText.enabled = false;
		HighScoreText.enabled = false;
		save.BounceHighscore = Mathf.Max(save.BounceHighscore, score);
		save.AccumulatedKills += kills;
		save.AccumulatedKillsStomp += stompKills;
		save.BounceChapterMax = Mathf.Max(save.BounceChapterMax, segment.Chapter);
		var chapters = new string[] {
			"boneyard",
			"factory",
			"pusworks",
			"labs",
			"inferno",
			"rainbow"
		};
		var time = Timeline.time - startRunTime;
		// Segment index divided by 3 picks the chapter name; for example, segment 4 gives factory.
		DeathScreenUI.ShowUI(chapters[Segments.IndexOf(segment) / 3], "", "", "Lava Climb", 0, score, save.AccumulatedGems, time, kills, false);
		save.Save();
		DeathScreenUI.ConfirmOnlineLeaderboards(save, options, score);
		PostStats();
		// After death, every active pool object explodes and despawns, one every 0.125 s of
		// Timeline time.
		var explosionPool = ObjectPoolManager.GetPool(ExplosionEffect);
		var poolObjects = FindObjectsOfType<PoolObject>();
		foreach (var p in poolObjects) {
			if (p.gameObject.activeInHierarchy) {
				explosionPool.Instantiate(p.transform.position, Quaternion.identity, transform);
				p.Despawn();
				yield return Timeline.WaitForSeconds(0.125f);
			}
		}
	}

	private void Update() {
		// Keeps WorldBounds at the camera's height.
		WorldBounds.position = new Vector3(0, Game.Instance.CameraFollow.transform.position.y, 0);
	}

	public void SetScore(int amount) {
		// Ignored once the player is gone, which freezes the score and high score at death.
		if (Player.Instance == null) return;
		score = amount;
		if (score > highScore) {
			highScore = score;
		}
		ScoreText.text = score.ToString();
		HighScoreText.text = highScore.ToString();
	}

	/// <summary>
	/// Shows the effect, waits 0.75 s on the Timeline, then calls done.
	/// </summary>
	public IEnumerator SpawnEffect(Vector3 position, ObjectPool pool, Action done) {
		pool.Instantiate(position, Quaternion.identity, null);
		yield return Timeline.WaitForSeconds(0.75f);
		done();
	} 

	private void OnDrawGizmos() {
		foreach (var seg in Segments) {
			// Uses each scheme's third color, so schemes need at least three colors.
			Gizmos.color = seg.ColorScheme.Colors[2];
			Gizmos.DrawRay(Vector3.up * seg.Start, Vector3.right * 100);
		}
	}

	void FixedUpdate()
	{
		var actions = Game.Instance.Controls.MenuActions;
		if (!optionsUI.CanvasGroup.interactable) {
			showOptionsTimer += Timeline.fixedDeltaTime;
		} else {
			showOptionsTimer = 0;
		}
		// Pausing needs canPause and more than 0.125 s with options closed, so a press just after
		// closing does not reopen them. Back counts only when its last input came from a key
		// binding.
		if (canPause && showOptionsTimer > 0.125f)
		{
			if (actions.Pause.WasPressed || (actions.Back.LastInputType == BindingSourceType.KeyBindingSource && actions.Back.WasPressed))
			{
				optionsUI.ShowOptions();
			}
		}
		// Restart works only while options are open. Stopping coroutines ends Sequence, so its
		// end-of-run saving is skipped.
		if (optionsUI.CanvasGroup.interactable && actions.Restart.WasPressed)
		{
			StopAllCoroutines();
			Game.Instance.FadeThenLoadScene("Bounce Arena", "");
		}
	}

	/// <summary>
	/// Posts this run's kills alongside the saved totals and records. It is called at the end of a
	/// run and again before the next scene loads.
	/// </summary>
	private void PostStats() {
		Game.Instance.Platform.PostStat("stat_total_kills", kills);
		Game.Instance.Platform.PostStat("stat_stomp_kills", stompKills);
		Game.Instance.Platform.PostStat("stat_total_kills_client", save.AccumulatedKills);
		Game.Instance.Platform.PostStat("stat_stomp_kills_client", save.AccumulatedKillsStomp);
		Game.Instance.Platform.PostStat("stat_bounce_score", save.BounceHighscore);
		Game.Instance.Platform.PostStat("stat_bounce_chapter_score", save.BounceChapterMax);
	}

	/// <summary>
	/// Kills are ignored after the player is gone.
	/// </summary>
	public void AddStompKill() {
		if (Player.Instance == null) return;
		stompKills += 1;
	}

	public void AddKill() {
		if (Player.Instance == null) return;
		kills += 1;
	}
}
