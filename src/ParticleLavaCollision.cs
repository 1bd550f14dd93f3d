/*
 * Dips the lava surface at the x of each particle contact, but only when the particles hit the
 * linked lava object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleLavaCollision : MonoBehaviour {

	public ParticleSystem ParticleSystem;
	public Lava Lava;

	List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent> ();
	
	void OnParticleCollision(GameObject other) {

		var count = ParticleSystem.GetCollisionEvents(other, collisionEvents);

		for (int i = 0; i < count; i++) {

			var collisionEvent = collisionEvents [i];

			if(other == Lava.gameObject) {
				Lava.AddForceAtX(collisionEvent.intersection.x);
			}

		}

	}

}
