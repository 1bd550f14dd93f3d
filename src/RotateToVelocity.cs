/*
 * Turns the object's forward axis smoothly toward its rigidbody's velocity each fixed step,
 * keeping its rotation at rest; Smooth sets how fast.
 */
using UnityEngine;

public class RotateToVelocity : MonoBehaviour, IRecyclable {

	public float Smooth = 20f;
	public Rigidbody2D Rigidbody2D;

	void FixedUpdate () {

		if (Rigidbody2D.velocity.magnitude <= 0) {
			return;
		}

		Quaternion target = Quaternion.LookRotation (Rigidbody2D.velocity);

		transform.rotation = Quaternion.Slerp (transform.rotation, target, Time.fixedDeltaTime * Smooth);
		
	}

	public void Despawn () {

	}

	public void Respawn () {

	}

}
