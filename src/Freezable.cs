/*
 * Freezing spawns a pooled IceBlock that receives this object, pauses its timeline clock and
 * disables its active colliders; Unfreeze resumes the clock and re-enables them.
 */
using UnityEngine;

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

		// The colliders on at freeze time are captured so Unfreeze re-enables exactly those.
		activeColliders = System.Array.FindAll(GetComponentsInChildren<Collider2D>(), c => c.enabled);

		// A paused clock halts everything driven by this timeline until Unfreeze.
		Timeline.clock.paused = true;

		foreach(var col in activeColliders)
		{
			col.enabled = false;
		}
	}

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
