/*
 * Keeps one ObjectPool per prefab, made lazily by GetPool; CreatePool only forces that creation
 * early, and DespawnAll asks every pool to despawn its active instances.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One ObjectPool per prefab, made on first use.
/// </summary>
public static class ObjectPoolManager
{
	static readonly Dictionary<PoolObject, ObjectPool> pools = new Dictionary<PoolObject, ObjectPool>();

	public static ObjectPool GetPool(PoolObject prefab)
	{
		if (!pools.TryGetValue(prefab, out var pool))
		{
			pool = new ObjectPool(prefab);
			pools.Add(prefab, pool);
		}
		return pool;
	}

	public static void CreatePool(PoolObject prefab)
	{
		GetPool(prefab);
	}

	public static void DespawnAll()
	{
		// Iterates a copy, so a pool created by GetPool during a despawn does not break the
		// enumeration.
		foreach (var pool in pools.Values.ToList())
		{
			pool.DespawnAll();
		}
	}
}
