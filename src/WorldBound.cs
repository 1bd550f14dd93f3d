/*
 * Pushes any rigidbody inside the trigger along Force on every physics step. The push scales with
 * the body's speed but never drops below a factor of 1, so a body at rest still receives Force
 * times ForceMultiplier.
 */
using Chronos;
using UnityEngine;

public class WorldBound : MonoBehaviour
{
	public Vector2 Force = Vector2.right;
	public float ForceMultiplier = 100;

	void OnTriggerStay2D(Collider2D other)
	{
		Rigidbody2D rigidbody2D = other.GetComponent<Rigidbody2D>();

		if(rigidbody2D == null)
		{
			return;
		}

		float multiplier = Mathf.Max(1, rigidbody2D.velocity.magnitude);

		rigidbody2D.AddForce(Force * multiplier * ForceMultiplier * Time.fixedDeltaTime, ForceMode2D.Force);
	}
}
