/*
 * After 0.2 seconds, restarts the current animation on layer 0 at a phase of y times Multiplier
 * modulo 1.
 */
using UnityEngine;

public class OffsetAnimationByY : MonoBehaviour {

	public Animator Animator;

	public float Multiplier = 1f;

	void Start () {

		Invoke ("OffsetTime", 0.2f);

	}

	void OffsetTime () {

		AnimatorStateInfo state = Animator.GetCurrentAnimatorStateInfo (0);
		Animator.Play (state.fullPathHash, -1, (transform.position.y * Multiplier) % 1);

	}

}
