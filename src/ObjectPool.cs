using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The instances of one prefab. Instantiate hands out the last despawned instance, or a new clone
/// of the prefab when none is free; either way it is placed, activated and respawned before it is
/// returned.
/// </summary>
public class ObjectPool
{
	readonly PoolObject prefab;
	readonly List<PoolObject> instances = new List<PoolObject>();
	readonly List<PoolObject> free = new List<PoolObject>();

	public ObjectPool(PoolObject prefab)
	{
		this.prefab = prefab;
	}

	public PoolObject Instantiate(Vector3 position)
	{
		return Instantiate(position, prefab.transform.rotation);
	}

	public PoolObject Instantiate(Vector3 position, Quaternion rotation, Transform parent = null)
	{
		PoolObject instance;
		if (free.Count == 0)
		{
			instance = Object.Instantiate(prefab, position, rotation, parent);
			instance.Pool = this;
			instances.Add(instance);
			instance.gameObject.SetActive(true);
			instance.OnCreation();
		}
		else
		{
			instance = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
			instance.transform.SetParent(parent, false);
			instance.transform.position = position;
			instance.transform.rotation = rotation;
			instance.gameObject.SetActive(true);
		}

		instance.Respawn();
		return instance;
	}

	internal void Return(PoolObject instance)
	{
		free.Add(instance);
	}

	internal void DespawnAll()
	{
		foreach (var instance in instances.ToArray())
		{
			if (instance.gameObject.activeSelf && !free.Contains(instance))
			{
				instance.Despawn(false);
			}
		}
	}
}
