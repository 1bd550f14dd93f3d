/*
 * Spawns one object at every contact point the particle system reports against another object. It
 * uses the pool when one is set, otherwise the plain prefab, and spawns nothing if neither is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstantiateOnCollision : MonoBehaviour {

	public Transform Prefab;

	public ObjectPoolClient ObjectPool;
	public ParticleSystem ParticleSystem;

	public Transform Parent;

	List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent> ();

	void DoInstantiate (Vector3 position, Quaternion rotation) {

		if (ObjectPool) {
			ObjectPool.Instantiate (position, rotation, Parent);
		} else {
			if(Prefab != null) {
				GameObject.Instantiate (Prefab, position, rotation);
			}
		}

	}

	void OnParticleCollision(GameObject other) {

		// The list is reused between calls, so it is emptied before refilling, and only the first
		// count entries are read.
		collisionEvents.Clear();
        var count = ParticleSystem.GetCollisionEvents(other, collisionEvents);

        for (int i = 0; i < count; i++) {

			var collisionEvent = collisionEvents [i];
            // Atan2 returns radians and AngleAxis expects degrees, hence the conversion; the spawn
            // is turned to the contact normal.
            DoInstantiate(collisionEvent.intersection, Quaternion.AngleAxis(Mathf.Atan2(collisionEvent.normal.y, collisionEvent.normal.x) * Mathf.Rad2Deg, Vector3.forward));

		}

	}

}
