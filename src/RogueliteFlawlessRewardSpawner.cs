/*
 * Ties gem rewards to flawless play: any player hit resets the gem multiplier to 1. Each flawless
 * section end raises it by GemMultiplierIncrease up to GemMultiplierMax and may drop a random
 * weapon other than the equipped one. FixedUpdate records where the reward appears and flashes the
 * last enemy on an interval once the section is no longer flawless.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class RogueliteFlawlessRewardSpawner : MonoBehaviour
{
	public RogueliteLevel RogueliteLevel;
	public bool SpawnReward = true;
	public float GemMultiplierIncrease = 1f;
	public float GemMultiplierMax = 3f;
	[NonSerialized] public List<Equippable> RewardOptions;
	public Interval FlashInterval;
	public EquippablePickup PickupPrefab;
	public GemSpawner GemSpawner;
	
	/// <summary>
	/// Keeps the first listed enemy's position from the last step that had one, so the reward
	/// appears there after the enemies are gone.
	/// </summary>
	private Vector3 lastEnemyPosition = Vector3.zero;

	private void Start()
	{
		Player.Instance.Health.Hurt += () =>
		{
			GemSpawner.Multiplier = 1f;
		};
		
		RewardOptions = EquippableManager.GetAvailable(EquippableType.Weapon, true);
		RogueliteLevel.UESectionEnd.AddListener(() =>
		{
			if (!RogueliteLevel.Flawless) return;
			
			// With an increase of 1 and a max of 3, flawless sections step the multiplier 1 → 2 →
			// 3 → 3.
			GemSpawner.Multiplier = Mathf.Min(GemMultiplierMax, GemSpawner.Multiplier + GemMultiplierIncrease);
			if (!SpawnReward)
				return;
			
			Equippable newReward = RewardOptions
				.Where(e => e != Player.Instance.AttackAction.Weapon)
				.OrderBy(e => UnityEngine.Random.value)
				.FirstOrDefault();
			
			Instantiate(PickupPrefab, lastEnemyPosition, Quaternion.identity)
				.Initialize(newReward);
		});
	}

	private void FixedUpdate()
	{
		Enemy lastEnemy = RogueliteLevel.Enemies.FirstOrDefault();
		if (lastEnemy != null)
		{
			lastEnemyPosition = lastEnemy.transform.position;
		}
		
		lastEnemy = RogueliteLevel.LastEnemy;

		if (RogueliteLevel.Flawless || lastEnemy == null)
		{
			return;
		}

		if (FlashInterval.Ready)
		{
			lastEnemy.FlashSprite.DoFlash();
			FlashInterval.Reset();
		}
	}
}
