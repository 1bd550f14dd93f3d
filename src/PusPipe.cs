/*
 * Drives a pipe that level commands naming this object open or close, or that opens on start.
 * While the collider is enabled, each fixed step casts a ray down. The pillar grows at FallSpeed
 * toward the hit distance, or toward 30 with no hit, and shrinks to it at once. Lava the pillar
 * reaches is rippled at random intervals. The line, bottom piece and collider are then sized to
 * the current length.
 */
using UnityEngine;
using Chronos;

public class PusPipe : MonoBehaviour {

	public Animator Animator;
	public LevelSpawnInterpreter Interpreter;
	public LayerMask LayerMask;
	public LineRenderer Pillar;
	public BoxCollider2D Collider;
	public Transform Bottom;

	public float FallSpeed = 3;
	public float TextureOffsetSpeed = 10;

    public Timeline Timeline;

	public float RippleInterval = 0.1f;
	public float RippleForce = 5;

	bool open;
	public bool OpenOnStart = false;
	InterpreterCommandHandler onCommand;

	void Start () {

		if(Interpreter != null) {
            Interpreter.OnCommand += onCommand = (string[] c) => {
                if (c[0] == gameObject.name) {
                    // Any word other than OPEN closes the pipe; opening restarts the pillar at
                    // zero length.
                    open = c[1] == "OPEN";
                    if(open) {
                        length = 0;
                    }
                    Animator.SetBool("Opened", open);

                    Interpreter.Invoke("Resume", 0);
                }
                
            };
		}

		if(OpenOnStart) {
			open = true;
			Animator.SetBool("Opened", open);
		}

	}

	// A pipe that is gone no longer answers the interpreter's commands.
	void OnDestroy () {

		if(Interpreter != null) {
			Interpreter.OnCommand -= onCommand;
		}

	}

	float length = 0;
	
	float rippleTimer = 0;

	void FixedUpdate () {

		float desired = 30;
		
		if(Collider.enabled) {

			var hit = Physics2D.Raycast(Pillar.transform.position + Vector3.down, Vector3.down, 100, LayerMask);

			rippleTimer -= Timeline.fixedDeltaTime;

			if(hit.collider != null) {

				// Ripples start only once the pillar reaches the hit; each next one waits a random
				// time up to RippleInterval.
				if(rippleTimer <= 0 && length >= hit.distance && Collider.enabled) {
					var lava = hit.collider.GetComponent<Lava>();

					if(lava != null) {

						lava.AddForceAtX(hit.point.x, Random.value * RippleForce);
						rippleTimer = Random.value * RippleInterval;

					}

				}

				desired = hit.distance;
			}

			if(desired > length) {
				length += FallSpeed * Timeline.fixedDeltaTime;
			} else {
				length = desired;
			}

			Debug.DrawRay(Pillar.transform.position + Vector3.down, Vector3.down * length);

		}

		Bottom.position = Pillar.transform.position + Vector3.down * (length + 1);

		Collider.transform.position = Pillar.transform.position + Vector3.down * length/2f;
		Collider.size = new Vector2(Pillar.widthMultiplier / 3, length);

		for(int i = 0; i < Pillar.positionCount; i ++) {

			// Points are spread evenly along local up from 0 to length + 1: with 3 points and
			// length 4 they sit at 0, 2.5 and 5.
			Pillar.SetPosition(i, Vector3.up * i / (float)(Pillar.positionCount-1) * (length + 1));

		}

		Pillar.material.SetTextureOffset("_MainTex", Vector3.right * Timeline.time * TextureOffsetSpeed);

	}

}
