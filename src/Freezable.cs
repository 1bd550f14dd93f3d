using UnityEngine;

/// <summary>
/// Encases the object in a pooled ice block, pausing its Chronos clock and disabling all child
/// colliders.
/// </summary>
public class Freezable : MonoBehaviour, IRecyclable
{
	public IceBlock IceBlock;
	public GameObject ObjectToFreeze;
	public Chronos.Timeline Timeline;

	ObjectPool objectPool;

	Collider2D[] activeColliders;

	void Start()
	{
		objectPool = ObjectPoolManager.GetPool(IceBlock);
	}

	public void Freeze()
	{
		(objectPool.Instantiate(transform.position, IceBlock.transform.rotation) as IceBlock).Freeze(this);

		// Colliders are captured at freeze time so Unfreeze re-enables exactly those.
		activeColliders = GetComponentsInChildren<Collider2D>();

		Timeline.clock.paused = true;

		foreach(var col in activeColliders)
		{
			col.enabled = false;
		}
	}

	/// <summary>
	/// Must follow Freeze, or activeColliders is null.
	/// </summary>
	public void Unfreeze()
	{
		Timeline.clock.paused = false;

		foreach (var col in activeColliders)
		{
			col.enabled = true;
		}
	}

	public void Respawn()
	{

	}

	public void Despawn()
	{

	}
}
