/*
 * Moves the object at a constant velocity, scaled by its timeline's fixed step.
 */
using UnityEngine;
using Chronos;

public class MoveSpeed : MonoBehaviour {
	
	public Vector2 Velocity = Vector3.zero;

	public Timeline Timeline;

	void FixedUpdate () {

		transform.position += (Vector3)Velocity * Timeline.fixedDeltaTime;

	}

}
