/*
 * Gives each enemy kill, except kills by the player's stomp damage, a Chance of spawning a pooled
 * explosion at the enemy's position. The explosion is small or big depending on the enemy's max
 * health. Equip fetches both pools and subscribes the kill handler, which is unsubscribed when the
 * component is disabled.
 */
using UnityEngine;

public class EnemiesExplodeOnDeathUpgrade : Upgrade
{
	public PoolObject SmallExplosionPrefab;
	public PoolObject BigExplosionPrefab;

	public float Chance = 0.1f;
	/// <summary>
	/// Enemies with Max health at or below this get the small explosion: Max 10 is small, Max 11 is
	/// big.
	/// </summary>
	public int BigThreshold = 10;

	private ObjectPool smallPool;
	private ObjectPool bigPool;

	public override void Equip(Player player)
	{
		base.Equip(player);
		smallPool = ObjectPoolManager.GetPool(SmallExplosionPrefab);
		bigPool = ObjectPoolManager.GetPool(BigExplosionPrefab);
		Game.Instance.EnemyKilled += OnEnemyKilled;
	}

	void OnDisable()
	{
		Game.Instance.EnemyKilled -= OnEnemyKilled;
	}

	void OnEnemyKilled(Health health, float delta, Damage source)
	{
		// Random.value is compared with Chance, so the default 0.1 fires on roughly one kill in
		// ten.
		if(Player.Instance != null && source != Player.Instance.StompAction.Damage && Random.value <= Chance)
		{
			(health.Max <= BigThreshold ? smallPool : bigPool)
				.Instantiate(health.transform.position, (health.Max <= BigThreshold ? SmallExplosionPrefab : BigExplosionPrefab).transform.rotation);
		}
	}
}
