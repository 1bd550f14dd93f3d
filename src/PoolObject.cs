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

	/// <summary>
	/// The pool that made this instance; not copied to clones.
	/// </summary>
	[NonSerialized]
	internal ObjectPool Pool;

	public virtual void Awake()
	{
	}

	/// <summary>
	/// Called once for each instance a pool creates, before its first Respawn.
	/// </summary>
	public virtual void OnCreation()
	{
	}

	/// <summary>
	/// Resets the object for a new use; the pool calls it after placing and activating the object.
	/// </summary>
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
