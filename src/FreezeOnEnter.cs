/*
 * Freezes any Freezable on a collider that enters this pooled trigger.
 */
using UnityEngine;

public class FreezeOnEnter : PoolObject
{
	void OnTriggerEnter2D(Collider2D other)
	{
		var freezable = other.GetComponent<Freezable>();
		if (freezable != null)
		{
			freezable.Freeze();
		}
	}
}
