using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One ObjectPool per prefab, made on first use. Pools of prefabs that have been destroyed (with
/// their scene) are dropped when a new pool is made.
/// </summary>
public static class ObjectPoolManager
{
	static readonly Dictionary<PoolObject, ObjectPool> pools = new Dictionary<PoolObject, ObjectPool>();

	/// <summary>
	/// The pool of prefab, created if it does not exist yet. A null prefab throws.
	/// </summary>
	public static ObjectPool GetPool(PoolObject prefab)
	{
		if (prefab == null)
		{
			throw new ArgumentNullException(nameof(prefab));
		}

		if (!pools.TryGetValue(prefab, out var pool))
		{
			foreach (var destroyed in pools.Keys.Where(d => d == null).ToList())
			{
				pools.Remove(destroyed);
			}
			pool = new ObjectPool(prefab);
			pools.Add(prefab, pool);
		}
		return pool;
	}

	/// <summary>
	/// Makes the pool ahead of use; does nothing when it exists.
	/// </summary>
	public static void CreatePool(PoolObject prefab)
	{
		GetPool(prefab);
	}

	/// <summary>
	/// Despawns every active instance of every pool, as a normal despawn (reuseOfActive false).
	/// </summary>
	public static void DespawnAll()
	{
		foreach (var pool in pools.Values.ToList())
		{
			pool.DespawnAll();
		}
	}
}
