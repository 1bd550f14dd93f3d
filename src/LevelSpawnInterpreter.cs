/*
 * Runs a text script of spawn commands over a Chronos Timeline. Start pools every enemy prefab and
 * indexes the child spawn points by unique name, and Run must come after it because it creates the
 * random source and finds the wave UI that the spawn and SET paths use. Run reads rows one by one
 * and dispatches to Set, Wave, Wait, Pause or Spawn, and Spawn fans out to the random, center,
 * mirror and ring placements. Every spawned enemy goes through RegisterEnemy into the shared
 * enemies list, which the wait coroutines poll to tell when a wave is cleared. Pause, Resume and
 * Stop are flags that Run and Pause read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Animancer;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Chronos;

using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class LevelSpawnInterpreter : SerializedMonoBehaviour
{
	public TextAsset Instructions;
	public int Seed;
	/// <summary>
	/// In seconds; a SET BaseDelay command gives it in milliseconds, and it is also the upper bound
	/// of the wait after each spawn command.
	/// </summary>
	public float BaseDelay = 0.5f;
	/// <summary>
	/// Seconds between single enemies inside one spawn command.
	/// </summary>
	public float SubSpawnDelay = 0.1f;
	public float StartDelay = 1f;
	public Timeline Timeline;

	public LayerMask SpawnMask;
	public GemSpawner GemSpawner;
	public PoolObject SpawnEffect;
	
	public BossGem BossGem;
	public EnemyRepository EnemyRepository;

	private List<SpawnPoint> spawnPoints;
	private Dictionary<string, SpawnPoint> spawnPointsByName;
	private XRandom random;
	private ObjectPool spawnEffectPool;

	/// <summary>
	/// Zero-based and advanced only when WAVE END finds the wave cleared; the UI always shows it
	/// plus one.
	/// </summary>
	private int currentWave;
	/// <summary>
	/// Number of rows that are exactly "WAVE START", counted in Run.
	/// </summary>
	private int waveCount;
	public int WaveCount => waveCount;
	public int CurrentWave => currentWave;
	public int EnemiesKilled;
	public int EnemiesKilledStomp;
	/// <summary>
	/// Cleared when the player is hurt and set again at every WAVE START.
	/// </summary>
	private bool flawless = true;

	private RogueliteWaveUI waveUI;
	
	public event InterpreterCommandHandler OnCommand;
	
	private void Start() 
	{
		// Pools must exist before any spawn path calls GetPool on an enemy prefab.
		foreach (var enemy in EnemyRepository.Enemies.Values)
		{
			ObjectPoolManager.CreatePool(enemy);
		}
		
		spawnPoints = GetComponentsInChildren<SpawnPoint>().ToList();
		
		// check if spawn point names are unqiue
		spawnPointsByName = new Dictionary<string, SpawnPoint>();
		foreach (SpawnPoint p in spawnPoints)
		{
			string name = p.gameObject.name;
			
			// Ensure unique name
			while (spawnPointsByName.ContainsKey(name))
			{
				name += "_";
			}
			p.gameObject.name = name;
			
			spawnPointsByName.Add(name, p);
		}

		spawnEffectPool = ObjectPoolManager.GetPool(SpawnEffect);
	}
	
	/// <summary>
	/// START only logs; END blocks until the tracked enemies are gone, then counts the wave as
	/// done, and both reset the UI progress to 0.
	/// </summary>
	IEnumerator Wave(string phase)
	{
		if (phase == "START")
		{
			Debug.Log("Starting Wave " + currentWave);
		}
		else if (phase == "END")
		{
			Debug.Log("Waiting for enemies to be killed");
			yield return WaitForAllEnemiesDead();
			currentWave++;
			Debug.Log("Wave done");
		}

		waveUI.UpdateUI(0f, currentWave + 1, waveCount, true);
		
		yield return null;
	}

	IEnumerator Wait(int milliseconds)
	{
		// For example 1500 ms becomes 1.5 seconds of Timeline time.
		float seconds = milliseconds / 1000f;
		yield return Timeline.WaitForSeconds(seconds);
	}

	/// <summary>
	/// Live enemies of the current run; removed on death or when a health change leaves them dead,
	/// and polled by the wait coroutines.
	/// </summary>
	List<Enemy> enemies = new List<Enemy>();

	public void RegisterEnemy(Enemy enemy)
	{
		
		enemies.Add(enemy);
		
		// Removing before adding keeps a pooled enemy that is registered again from getting the
		// handler twice.
		enemy.Health.HealthChanged -= EnemyHealthChanged;
		enemy.Health.HealthChanged += EnemyHealthChanged;
		enemy.Health.Death += () =>
		{
			if (enemies.Contains(enemy))
			{
				enemies.Remove(enemy);
			}
		};
		
		spawnEffectPool.Instantiate(enemy.transform.position, SpawnEffect.transform.rotation, null);
	}

	private void EnemyHealthChanged(Health health, float delta, Damage source)
	{
		// Only a change that leaves the enemy dead counts: notify the game, stop tracking it,
		// count the kill and spawn gems.
		if (!health.IsAlive)
		{
			Game.Instance.OnEnemyKilled(health, delta, source);
			Enemy enemy = health.GetComponent<Enemy>();
			if (enemies.Contains(enemy))
			{
				enemies.Remove(enemy);
			}
			EnemiesKilled++;
			// A kill counts as a stomp when the damage object is the very one owned by the
			// player's stomp action.
			if (source != null && Player.Instance != null &&
			    source == Player.Instance.StompAction.Damage)
			{
				EnemiesKilledStomp++;
			}
			GemSpawner.DoSpawn(health, source);
		}
	}

	public IEnumerator SpawnRandom(string key, int count, Func<SpawnPoint, bool> filter = null)
	{
		if (!EnemyRepository.Enemies.ContainsKey(key))
		{
			throw new KeyNotFoundException("Couldn't find Enemy with key: " + key);
		}
		ObjectPool pool = ObjectPoolManager.GetPool(EnemyRepository.Enemies[key]);
		
		// Asks random.ItemTake for count spawn points that pass filter; each enemy is followed by
		// a SubSpawnDelay pause.
		var spawnPoints = random.ItemTake(this.spawnPoints, count, filter);
		foreach (SpawnPoint sp in spawnPoints)
		{
			Vector3 position = sp.transform.position;
			Enemy enemy = (Enemy) pool.Instantiate(position, Quaternion.identity, null);

			RegisterEnemy(enemy);
			yield return Timeline.WaitForSeconds(SubSpawnDelay);
		}
		yield return null;
	}

	IEnumerator SpawnRing(string ringKey, int count, string centerKey, 
		Func<SpawnPoint, bool> filter = null)
	{
		ObjectPool objectPoolRing = ObjectPoolManager.GetPool(EnemyRepository.Enemies[ringKey]);

		// Each enemy gets 2.4 units of arc; for 5 enemies the circumference is 12 and the radius
		// 12 / 2π ≈ 1.91.
		float circumference = 2.4f * count;
		
		float radius = circumference / (Mathf.PI * 2f);
		
		SpawnPoint sp = random.Item(this.spawnPoints, null, filter);
		Vector3 center = sp.transform.position;
		
		for (int i = 0; i < count; i++)
		{
			// Evenly spaced angles: with 4 enemies they are 0, π/2, π and 3π/2.
			float angle = i / (float) count * Mathf.PI * 2;

			Vector3 position = new Vector3(Mathf.Cos(angle) * radius + center.x, Mathf.Sin(angle) * radius + center.y,
				center.z );

			Vector2 direction = position - center;
			// The ray reaches half a unit past the slot; if it hits SpawnMask geometry, the enemy
			// is pulled back one unit from the hit point toward the center.
			RaycastHit2D hit = Physics2D.Raycast(center, direction.normalized, direction.magnitude + .5f, SpawnMask);
			if (hit.collider != null)
			{
				
				position = hit.point - direction.normalized;
			}

			Enemy enemy = (Enemy) objectPoolRing.Instantiate(position, Quaternion.identity, null);

			RegisterEnemy(enemy);
			yield return new WaitForSeconds(SubSpawnDelay);
		}

		// Only ring commands with a third argument other than an SP: filter spawn a center enemy.
		if (centerKey != "")
		{
			ObjectPool poolCenter = ObjectPoolManager.GetPool(EnemyRepository.Enemies[centerKey]);
			Enemy centerEnemy = (Enemy) poolCenter.Instantiate(center, Quaternion.identity, null);
			RegisterEnemy(centerEnemy);
		}
	}
	
	private IEnumerator SpawnMirror(string key, int count, Func<SpawnPoint, bool> filter = null)
	{
		if (!EnemyRepository.Enemies.ContainsKey(key))
		{
			throw new KeyNotFoundException("Couldn't find Enemy with key: " + key);
		}
		ObjectPool pool = ObjectPoolManager.GetPool(EnemyRepository.Enemies[key]);

		// Pairs are taken from points with x > 1 and mirrored to -x; count 5 gives 2 pairs plus
		// one middle enemy.
		int mirrorCount = Mathf.FloorToInt(count / 2f);
		var spawnPoints = random.ItemTake(this.spawnPoints, mirrorCount, 
			(d) => d.transform.position.x > 1f && (filter == null || filter(d)));
		foreach (SpawnPoint sp in spawnPoints)
		{
			Vector3 position = sp.transform.position;
			Vector3 position2 = sp.transform.position;
			position2.x = -position2.x;
			Enemy enemy = (Enemy) pool.Instantiate(position, Quaternion.identity, null);
			Enemy enemy2 = (Enemy) pool.Instantiate(position2, Quaternion.identity, null);

			RegisterEnemy(enemy);
			RegisterEnemy(enemy2);
			yield return Timeline.WaitForSeconds(SubSpawnDelay);
		}

		if (count % 2 == 1)
		{
			// The odd middle enemy is chosen only by |x| < 1, without the caller's filter.
			SpawnPoint sp = random.Item(this.spawnPoints, null, 
				(d) => Mathf.Abs(d.transform.position.x) < 1);
			Vector3 position = sp.transform.position;
			Enemy enemy = (Enemy) pool.Instantiate(position, Quaternion.identity, null);
			RegisterEnemy(enemy);
			yield return Timeline.WaitForSeconds(SubSpawnDelay);
			
		}
		yield return null;
	}
	
	IEnumerator Spawn(string key, string[] arguments)
	{
		yield return Timeline.WaitForSeconds(.5f);
		int count = 1;
		
		string type = "random"; 
		if (arguments.Length > 0)
		{
			// On a failed parse TryParse leaves count at 0, so the command spawns nothing.
			int.TryParse(arguments[0], out count);
		}

		if (arguments.Length > 1)
		{
			type = arguments[1];
		}

		Func<SpawnPoint, bool> filter = (sp) => true;
		// A last argument such as "SP:North" restricts to spawn points whose name contains
		// "North", which also matches "North_".
		if (arguments.Length > 0 && arguments.Last().StartsWith("SP:"))
		{
			filter = (sp) => sp.gameObject.name.Contains(arguments.Last().Substring(3));
		}

		switch (type)
		{
			case "center":
				
				// Center means a spawn point at x exactly 0 that also passes the SP: filter.
				yield return SpawnRandom(key, count, 
					(d) => d.transform.position.x == 0 && filter(d));
				yield break;
			case "mirror":
				yield return SpawnMirror(key, count, filter);
				break;
			case "ring":
				// The third argument names an enemy to put at the ring's center unless it is an
				// SP: filter; for example "BAT 6 ring SLIME" rings six BATs around one SLIME.
				yield return SpawnRing(key, count, arguments.Length > 2 && !arguments[2].StartsWith("SP:") ? arguments[2] : "", filter);
				yield break;
			case "random":
				yield return SpawnRandom(key, count, filter);
				break;
		}
		
		yield return null;
	}

	public IEnumerator Pause()
	{
		Debug.Log("LevelSpawnInterpreter::Pause()");
		paused = true;
		// Polls each physics step until Resume clears the flag.
		while (paused)
		{
			yield return new WaitForFixedUpdate();
		}
	}

	private bool paused;
	private bool stop;
	
	public void Resume()
	{
		Debug.Log("LevelSpawnInterpreter::Resume()");
		paused = false;
	}

	public void Stop()
	{
		Debug.Log("LevelSpawnInterpreter::Stop()");
		// Run checks this before each row, so the command in progress still finishes.
		stop = true;
	}
	
	/// <summary>
	/// Delays are given in milliseconds with a dot decimal, so "SET BaseDelay 750" gives 0.75 s;
	/// WaveUI is shown only for "On", and unknown parameters are ignored.
	/// </summary>
	void Set(string param, string value)
	{
		if (param == "BaseDelay")
		{
			BaseDelay = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) / 1000f;
		}

		if (param == "SubSpawnDelay")
		{
			SubSpawnDelay = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) / 1000f;
		}

		if (param == "WaveUI")
		{
			waveUI.gameObject.SetActive(value == "On");
		}
	}
	
	public IEnumerator Run()
	{
		yield return Timeline.WaitForSeconds(StartDelay);
		// Rows are trimmed and blank ones dropped, so rowIndex below counts only non-empty rows.
		List<string> rows = Instructions.text.Split('\n')
			.Select(d => d.Trim()).Where(d => d.Length > 0).ToList();
		random = new XRandom(Seed);
		waveCount = rows.Where(d => d == "WAVE START").Count();
		int currentWaveInstructionCount = 1;
		int currentWaveInstructionIndex = 1;
		
		waveUI = FindObjectOfType<RogueliteWaveUI>();
		waveUI.GemSpawner = GetComponent<GemSpawner>();

		// On every hit, the wave stops being flawless and the UI is redrawn with the current
		// progress.
		WaitForPlayer.Wait(player =>
		{
			player.Health.Hurt += () =>
			{
				flawless = false;
				waveUI.UpdateUI(
					(float) currentWaveInstructionIndex / currentWaveInstructionCount,
					currentWave + 1, waveCount, false);
			};
		});
		
		int rowIndex = 0;
		foreach (string row in rows)
		{
			if (Player.Instance == null || stop)
			{
				break;
			}
			
			// Anything after '#' is a comment; the first space-separated word is the command and
			// the rest are its arguments.
			string[] parts = row.Split('#');
			string instruction = parts[0].Trim();
			string key = instruction.Split(' ')[0].Trim();
			string[] arguments = instruction.Split(' ').Skip(1).ToArray();

			if (arguments.Length > 0)
			{
				Debug.Log(key + " : " + arguments.Aggregate((a, b) => a + ", " + b));
			}
			else
			{
				Debug.Log(key);
			}
			
			if (key != "")
			{
				
				if (OnCommand != null)
				{
					// Listeners get the whole raw row split on spaces, comment text included.
					OnCommand(row.Split(' ').Select(d => d.Trim()).ToArray());
				}
			
				// Progress is the share of the wave's rows handled so far, counted before the
				// command runs.
				waveUI.UpdateUI(
					(float) ++currentWaveInstructionIndex / currentWaveInstructionCount, 
					currentWave + 1, waveCount, flawless);
				
				switch (key)
				{
					case "SET":
						Set(arguments[0], arguments[1]);
						break;
					case "WAVE":
						if (arguments[0] == "START")
						{
							currentWaveInstructionIndex = 0;
							flawless = true;
							// The wave length is the row distance to the next "WAVE END"; START at
							// row 3 and END at row 8 give 5, so the END row itself brings progress
							// to 5/5.
							for (int i = rowIndex + 1; i < rows.Count(); i++)
							{
								if (rows[i].Trim().StartsWith("WAVE END"))
								{
									currentWaveInstructionCount = i - rowIndex;
									break;
								}
							}
						}
						yield return Wave(arguments[0]);
						break;
					case "WAIT":
					{
						// A WAIT with no argument does nothing.
						if (arguments.Length == 0)
						{
						
						}
						else if (arguments[0] == "GEM")
						{
							yield return WaitForGemPickup();
						}
						else if (arguments[0] == "CLEAR")
						{
							yield return WaitForAllEnemiesDead();
						}
						else
						{
							// A numeric argument is milliseconds ("WAIT 2000" is 2 s); any other
							// word falls back to BaseDelay.
							int ms = Mathf.RoundToInt(BaseDelay * 1000f);
							ms = int.TryParse(arguments[0], out int parsed) ? parsed : ms;
							yield return Wait(ms);
						}
						break;
					}
					case "PAUSE":
						yield return Pause();
						break;
					default:
					{
						// An enemy key spawns and then waits up to BaseDelay, ending early once no
						// enemy is tracked; any other unknown key halts the script until Resume.
						if (EnemyRepository.Enemies.ContainsKey(key))
						{
							yield return Spawn(key, arguments);
							yield return WaitForSecondsOrAllEnemiesDead(BaseDelay);
						}
						else
						{
							yield return Pause();
						}

						break;
					}
				}
			}
			// Counted for every row, including ones with an empty key, so it stays aligned with
			// rows for the WAVE START lookahead.
			rowIndex++;
		}

		if (BossGem != null && Player.Instance != null)
		{
			yield return WaitForGemPickup();
		}
		
		yield return null;
	}

	public IEnumerator WaitForAllEnemiesDead()
	{
		// Null checks use Unity's overloaded equality, so destroyed enemies still in the list
		// count as gone; the wait also ends once the player is gone.
		while (enemies.Where(d => d != null).Count() > 0 && Player.Instance != null)
		{
			yield return new WaitForFixedUpdate();
		}
	}

	public IEnumerator WaitForSecondsOrAllEnemiesDead(float seconds)
	{
		float startTime = Timeline.time;

		while (Timeline.time - startTime < seconds)
		{
			// Unlike WaitForAllEnemiesDead, this checks the raw list size.
			if (Player.Instance == null || enemies.Count == 0)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		yield return null;
	}

	public IEnumerator WaitForGemPickup()
	{
		Debug.Log("WaitForGemPickup");
		while (!BossGem.PickedUp && Player.Instance != null)
		{
			yield return new WaitForFixedUpdate();
		}
		Debug.Log("WaitForGemPickup::Done");
		// Clears the pause flag too, which releases a Pause coroutine that is still waiting.
		Resume();
	}
}
