/*
 * Each physics step pulls every rigidbody on SuckMask within Radius toward this object while
 * damping its velocity, acting through a Chronos Timeline's rigidbody where the body has one.
 */
using UnityEngine;

public class GravitySucker : MonoBehaviour
{
	public LayerMask SuckMask;
	public float Force = 200;
	public float Radius = 6;
	public float Damp = 6;
	public AnimationCurve Curve;

	void FixedUpdate()
	{
		foreach (var hit in Physics2D.OverlapCircleAll(transform.position, Radius, SuckMask))
		{
			if (hit.attachedRigidbody == null)
				continue;

			var delta = transform.position - hit.transform.position;
			// The pull is Curve at distance over Radius, times Force; a body 3 units away with
			// Radius 6 samples the curve at 0.5.
			var force = Curve.Evaluate(delta.magnitude / Radius) * Force;

			var timeline = hit.attachedRigidbody.GetComponent<Chronos.Timeline>();
			if (timeline != null)
			{
				timeline.rigidbody2D.AddForce(-timeline.rigidbody2D.velocity * Damp + (Vector2)delta.normalized * force);
			}
			else
			{
				hit.attachedRigidbody.AddForce(-hit.attachedRigidbody.velocity * Damp + (Vector2)delta.normalized * force);
			}
		}
	}
}
