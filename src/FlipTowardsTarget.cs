/*
 * Mirrors a sprite on x so it faces the target, preferring Target's transform and falling back to
 * TargetTransform.
 */
using UnityEngine;

public class FlipTowardsTarget : MonoBehaviour {

	public Target Target;
	public Transform TargetTransform;
	public SpriteRenderer SpriteRenderer;

	void FixedUpdate() {

		if ( Target == null || Target.Transform == null ) {
			if ( TargetTransform == null ) {
				return;
			}
		}

		var targetPosition = Target != null && Target.Transform != null ? Target.Transform.position : TargetTransform.position;

		var diffX = targetPosition.x - transform.position.x;

		// Flips only when the sign of scale x disagrees with the target's side; a diffX of exactly
		// zero leaves the sprite as it is.
		if ( diffX < 0 && SpriteRenderer.transform.localScale.x > 0 ||
			diffX > 0 && SpriteRenderer.transform.localScale.x < 0 ) {

			var scale = SpriteRenderer.transform.localScale;
			scale.x *= -1;
			SpriteRenderer.transform.localScale = scale;

		}

	}

}
