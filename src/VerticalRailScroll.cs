/*
 * Moves the object vertically each physics step to follow the camera with a parallax wrap.
 */
using UnityEngine;

public class VerticalRailScroll : MonoBehaviour {

	public float Offset = -5;
	public float Repeat = 4;
	public float Parallax = 1;

	Transform[] segments;

	void Start() {

		segments = GetComponentsInChildren<Transform>();

	}

	void FixedUpdate() {

		var cameraPos = Game.Instance.GameCamera.transform.position;

		// % binds like *, so this is Offset + y - ((y × Parallax) % Repeat). With y 10, Parallax 1
		// and Repeat 4, the result is -5 + 10 - 2 = 3.
		float result = Offset + cameraPos.y - cameraPos.y * Parallax % Repeat;

		transform.position = new Vector3( transform.position.x, result, 0 );

	}

}
