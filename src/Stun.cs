/*
 * Holds a stunned flag. DoStun sets it, raises Stunned and schedules DoUnstun on the Chronos
 * Timeline after Length seconds. FixedUpdate raises StunDone on the first step after the flag
 * drops, whether it was cleared by the plan, by DoUnstun or by the setter.
 */
using UnityEngine;
using Chronos;

public class Stun : MonoBehaviour, IRecyclable {

	public bool StartStunned = false;
	public float Length = 0.1f;

	public Timeline Timeline;

	public event System.Action Stunned;
	public event System.Action StunDone;

	bool stunned = false;

	float stunTime = -1;

	public bool IsStunned {
		get { return stunned; }
		set {
			stunned = value;
		}
	}

	public float TimeLeft {
		// Timeline time left, floored at zero. With Length 0.1 and 0.04 elapsed, this gives 0.06.
		get { return Mathf.Max( 0, Length - (Timeline.time - stunTime) ); }
	}

	public void DoUnstun() {
		stunned = false;
	}

	public void DoStun() {

		stunned = true;
		stunTime = Timeline.time;

		// Each DoStun plans its own unstun, so a plan from an earlier stun can end a later stun
		// early.
		Timeline.Plan( Length, DoUnstun );

		if ( Stunned != null ) {
			Stunned.Invoke();
		}

	}

	bool wasStunned = false;

	void FixedUpdate() {

		if ( wasStunned && !IsStunned && StunDone != null ) {
			StunDone.Invoke();
		}

		// Recorded after the check, so StunDone fires only on the step where the flag turns false.
		wasStunned = IsStunned;

	}

	public void Despawn() {
	}

	public void Respawn() {

		if ( StartStunned ) {
			DoStun();
		} else {
			stunned = false;
		}

	}

}
