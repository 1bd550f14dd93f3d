using System;
using UnityEngine;

/// <summary>
/// Base of objects handed out by an ObjectPool. Respawn and Despawn pass on to the IRecyclable
/// components of the object and its children (inactive ones included); Despawn puts the object
/// away, deactivated, in the pool that made it. Objects no pool made (scene objects, plain
/// Instantiate) are only deactivated.
/// </summary>
public class PoolObject : MonoBehaviour
{
	/// <summary>
	/// Raised by Despawn with the object and whether a pool is taking it back while still active.
	/// </summary>
	public event Action<PoolObject, bool> DespawnDetails;

	[NonSerialized]
	internal ObjectPool Pool;

	public virtual void Awake()
	{
	}

	public virtual void OnCreation()
	{
	}

	public virtual void Respawn()
	{
		foreach (var recyclable in GetComponentsInChildren<IRecyclable>(true))
		{
			recyclable.Respawn();
		}
	}

	public virtual void Despawn(bool reuseOfActive = false)
	{
		foreach (var recyclable in GetComponentsInChildren<IRecyclable>(true))
		{
			recyclable.Despawn();
		}
		DespawnDetails?.Invoke(this, reuseOfActive);
		gameObject.SetActive(false);
		if (Pool != null)
		{
			Pool.Return(this);
		}
	}
}
