/*
 * Runs a level as a series of waves whose budgets grow per wave and per loop. SpawnWave first
 * spends the budget on matching spawn groups and queues them. It then spawns the queued groups one
 * at a time with shrinking delays and registers each enemy. Finally it waits until no enemies are
 * alive and ends the section. Progress is kills divided by the wave's planned spawn count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Kartridge;
using UnityEngine;

public class RogueliteLevelWaves : RogueliteLevel
{	
	[Header("Budget")]
	public int WaveCount = 3;
	public int StartBudget = 50;
	public int BaseBudget = 10;
	[SerializeField] private int[] budgets;
	private int wave;
	private int waveCount;
	private int currentWaveSpawnCount;

	public bool Spawning => spawning;
	private bool spawning;

	[Header("Waves")]
	public float OverrideMostCostlyFactor = .5f;
	public float WaveStartDelay = 1;
	public float WaveGroupDelay = 1;
	public float WaveEndDelay = 1;
	public float EnemySpawnDistanceStart = 3.0f;
	public float EnemySpawnDistanceEnd = 7.0f;
	public int WaveBudgetIncrease = 1;

	[Header("Spawning")]
	public float StartDelay = 3.5f;
	public float WaveDelay = 1;
	public int CurrentWaveSpawnCount => currentWaveSpawnCount;

	public bool ControlSpawnDistance = true;
	protected XRandom random;

	void CreateBudgets()
	{
		// Loops after the first always run 5 waves. With the defaults, loop 0 gets budgets 50, 60
		// and 70, and loop 1 gets 50, 70, 90, 110 and 130.
		this.waveCount = this.loop > 0 ? 5 : this.WaveCount;
		this.budgets = new int[this.waveCount];
		for (int i = 0; i < this.waveCount; i++)
			this.budgets[i] = Mathf.FloorToInt(this.StartBudget + i * this.BaseBudget * (this.loop + 1));
	}

	void OnValidate()
	{
		this.CreateBudgets();
	}

	public override IEnumerator PlayLevel()
	{
		random = new XRandom(Random.Int());

		yield return base.PlayLevel();

		this.CreateBudgets();

		SpawnPoints = GetComponentsInChildren<SpawnPoint>();

		yield return Timeline.WaitForSeconds(StartDelay);

		for (int i = 0; i < budgets.Length; ++i)
		{
			wave = i + 1;

			// Scales by loop + 1 again, so the first wave of loop 1 spends 100.
			int budget = this.budgets[i] + this.loop * this.budgets[i];

			Debug.Log("-- Wave " + wave  + " (" + budget + ")");

			float effectiveGroupDelay =
				(this.loop == 0) ? this.WaveGroupDelay : .5f;

			yield return SpawnWave(budget, seed + i, effectiveGroupDelay);

			if (Player.Instance == null)
				break;

			yield return Timeline.WaitForSeconds(WaveDelay);
		}
		
		Debug.Log("-- Wave " + wave + " done");

		this.UpdateProgress();
	}

	void Update()
	{
		var enemies = this.Enemies.ToArray();
		foreach(var enemy in enemies)
		{
			if(!this.bounds.Level.Contains(enemy.transform.position))
			{
				Debug.Log("Enemy out of bounds: " + enemy);
				// Kills any enemy that leaves the level bounds; the loop walks a copy of Enemies
				// so the list can change while it runs.
				enemy.Health.DoDamage(999, this.GetComponent<Damage>(), false);
			}
		}
	}

	public IEnumerator SpawnWave(int budget, int seed, float groupDelay, int index = 0)
	{
		this.SpawnGroupManager.OnSectionStart();

		this.SpawnPoints = GetComponentsInChildren<SpawnPoint>();

		this.currentWaveSpawnCount = 0;

		var fulfilled = new Queue<SpawnGroup>();

		var game = GetComponentInParent<RogueliteGame>();

		if(game != null)
		{
			index = game.Levels.IndexOf(this);
		}

		var automatic = this.SpawnGroupManager.GetMatchingGroups(index, this.loop, this.wave);

		SpawnGroup lastSpawnGroup = null;

		while(budget > 0)
		{
			var spawnable = 
				automatic
				.OrderBy(sg => this.random.Float() + 1.0f / sg.Cost + (sg.Cost > budget ? 1 : 0) + (sg.NonSequential && sg == lastSpawnGroup ? 100 : 0))
				.Where(sg => sg.CanSpawn)
				.FirstOrDefault();

			if(spawnable == null)
			{
				// When no matching group can spawn, the first matching group is used anyway, so
				// the budget still goes down.
				spawnable = automatic.First();
			}

			lastSpawnGroup = spawnable;

			budget -= spawnable.Cost;
			
			fulfilled.Enqueue(spawnable);

			this.currentWaveSpawnCount += spawnable.GetNumberOfSpawns();
		}

				this.spawning = true;

		this.OnSectionStart();
		
		int groupCount = fulfilled.Count;

		while(fulfilled.Count > 0)
		{
			if(Player.Instance == null)
				break;

			this.UpdateProgress();

			var group = fulfilled.Dequeue();
			
			// Spawn yields either pooled enemies, which are registered, or other values, which
			// this coroutine yields to wait.
			foreach(var result in group.Spawn())
			{
				if(result is PoolObject)
				{
					this.RegisterEnemy(result as PoolObject);
				}
				else
				{
					yield return result;
				}
			}

			if(fulfilled.Count == 1)
				this.spawning = false;

			float factor = 1.0f - (float)fulfilled.Count / (float)groupCount;
			// The delay shrinks from the full group delay toward half of it: with 4 groups and a
			// delay of 1, the first wait is 0.875 and the last is 0.5.
			float effectiveDelay = groupDelay - factor * groupDelay * .5f;

			yield return this.WaitForSecondsOrAllEnemiesDead(effectiveDelay);
		}

		this.spawning = false;

		while(this.LiveEnemyCount > 0)
		{
			if(Player.Instance == null)
				break;

			yield return Timeline.WaitForSeconds(.1f);
		}
		
		this.OnSectionEnd();
	}

	float SPDistance(SpawnPoint sp)
	{
		if(Player.Instance == null)
			return -1;

		return Mathf.Abs(sp.transform.position.y - Player.Instance.transform.position.y);
	}

	public override int SPWeight(SpawnPoint sp)
	{
		if(this.ControlSpawnDistance)
		return base.SPWeight(sp) + ((this.SPDistance(sp) > this.EnemySpawnDistanceEnd || this.SPDistance(sp) < this.EnemySpawnDistanceStart) ? 2000 : 0);
		else
		return base.SPWeight(sp);
	}

	public override void UpdateProgress()
	{
		base.UpdateProgress();

		this.UELevelProgress.Invoke((float)this.KilledEnemyCount / this.currentWaveSpawnCount, this.wave, this.waveCount, this.flawless);
	}
}
