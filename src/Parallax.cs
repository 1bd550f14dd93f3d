/*
 * Shifts a background object by a fraction of how far the followed camera is from the object's
 * start point, in sixteenths of Amount per axis, or by a depth factor when UseZ is set.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {

	public Camera Camera;
	public Transform Follow;
	public Vector2 Amount = Vector2.zero;

	Vector3 position = Vector3.zero;

	public bool UseZ = false;
	float z;

	void Start () {

		position = transform.position;
		position.z = 0;

		// Depth is squared over 16 with its sign kept, so z = -4 gives -1.
		z = Mathf.Pow (Mathf.Abs (transform.position.z), 2) / 16f;
	
		if (transform.position.z < 0) {
			z = -z;
		}

		if(GetComponent<SpriteRenderer>() != null && UseZ) {
			GetComponent<SpriteRenderer>().sortingOrder = 500 - Mathf.FloorToInt(z * 100f);
		}
		
		if(Follow == null && Camera != null) {
			Follow = Camera.transform;
		}

	}

	void FixedUpdate () {
		
		if(Follow == null) {
			Follow = Game.Instance.GameCamera.transform;
		}

		Vector3 desiredPosition = Follow != null ? Follow.position : Vector3.zero;
		desiredPosition.z = 0;

		Vector3 delta = desiredPosition - position;

		delta.x *= UseZ ? -z / 4f : Amount.x / 16f;
		delta.y *= UseZ ? -z : Amount.y / 16f;

		transform.position = position - delta;

	}

}
