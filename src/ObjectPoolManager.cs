using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One ObjectPool per prefab, made on first use.
/// </summary>
public static class ObjectPoolManager
{
	static readonly Dictionary<PoolObject, ObjectPool> pools = new Dictionary<PoolObject, ObjectPool>();

	/// <summary>
	/// The pool of prefab, created if it does not exist yet.
	/// </summary>
	public static ObjectPool GetPool(PoolObject prefab)
	{
		if (!pools.TryGetValue(prefab, out var pool))
		{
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
