/*
 * Drives an enemy whose GraphicRoot spins and whose beams switch on and off in a repeating cycle.
 * FixedUpdate eases the spin speed toward SpinSpeed. After the fade-in, AI advances a cycle timer
 * only on unstunned steps that have a target, and sets every beam from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotatingLaser : Enemy {
    public List<ContinuousBeam> Beams;

    public float OnDuration = 4;
    public float OffDuration = 2;

    public float SpinSpeed = 2;
    float spinSpeed;

    public override void FixedUpdate() {
        base.FixedUpdate();
        // spinSpeed starts at 0, so the spin ramps up gradually.
        spinSpeed = Mathf.Lerp(spinSpeed, SpinSpeed, Timeline.fixedDeltaTime * 3);
        GraphicRoot.Rotate(0, 0, spinSpeed * Timeline.fixedDeltaTime);
    }

    public override IEnumerator AI() {
        yield return base.AI();
        // Starts halfway through the off phase. With OffDuration 2, the beams first light after 1
        // second.
        var timer = OffDuration / 2f;
        while(Health.IsAlive) {
            yield return new WaitForFixedUpdate();
            if(Stun.IsStunned || Target == null) {
                continue;
            }

            timer += Timeline.fixedDeltaTime;
            if(timer > OnDuration + OffDuration) {
                timer -= OnDuration + OffDuration;
            }
            // With OnDuration 4 and OffDuration 2, beams are off for the first 2 seconds of each
            // 6-second cycle and on for the rest.
            Beams.ForEach(d => d.EnableBeam = timer > OffDuration);
        }
    }
}
