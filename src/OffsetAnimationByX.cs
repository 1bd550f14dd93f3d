/*
 * After 0.2 seconds, restarts the current animation at a phase of x times Multiplier modulo 1, or
 * a random phase when Randomize is set.
 */
using UnityEngine;

public class OffsetAnimationByX : MonoBehaviour {

	public Animator Animator;

	public float Multiplier = 1f;

	void Start () {

		Invoke ("OffsetTime", 0.2f);

	}

	void OffsetTime () {

		AnimatorStateInfo state = Animator.GetCurrentAnimatorStateInfo (0);
		float time = Randomize ? Random.Range(0f, 1f) : (transform.position.x * Multiplier) % 1;
		Animator.Play (state.fullPathHash, -1, time);

	}

	public bool Randomize = false;

}
