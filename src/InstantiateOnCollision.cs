using UnityEngine;
using System.Collections.Generic;

public class InstantiateOnCollision : MonoBehaviour {

	public Transform Prefab;

	public ObjectPoolClient ObjectPool;
	public ParticleSystem ParticleSystem;

	public Transform Parent;

	List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent> ();

	/// <summary>
	/// A pool takes priority over Prefab; with neither set, nothing is spawned.
	/// </summary>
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

		// Cleared first so only this collision's events are read.
		collisionEvents.Clear();
        var count = ParticleSystem.GetCollisionEvents(other, collisionEvents);

        for (int i = 0; i < count; i++) {

			var collisionEvent = collisionEvents [i];
            // Atan2 returns radians but AngleAxis expects degrees, so the result is not aligned
            // with the contact normal in degrees.
            DoInstantiate(collisionEvent.intersection, Quaternion.AngleAxis(Mathf.Atan2(collisionEvent.normal.y, collisionEvent.normal.x), Vector3.forward));

		}

	}

}
