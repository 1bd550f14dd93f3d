/*
 * Sets sorting order once: the farther from x = 0, the lower.
 */
using UnityEngine;

public class OrderByX : MonoBehaviour {

	public SpriteRenderer Renderer;

	public int Offset;

	void Start () {

		Renderer.sortingOrder = -(int)Mathf.Abs(transform.position.x) + Offset;

	}

}
