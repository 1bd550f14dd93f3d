/*
 * Returns any pooled object tagged Disturb Lava or Gem that enters this trigger.
 */
using UnityEngine;

public class DestroyGemsOnHit : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Disturb Lava") || other.CompareTag("Gem"))
		{
			var poolObject = other.GetComponent<PoolObject>();
			if (poolObject != null)
				poolObject.Despawn(false);
		}
	}
}
