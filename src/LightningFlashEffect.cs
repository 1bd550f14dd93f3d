/*
 * Once the interval is ready, each frame has a Chance of picking a random strike curve and
 * restarting it; the sprite's alpha then follows that curve.
 */
using UnityEngine;

public class LightningFlashEffect : MonoBehaviour {

	public SpriteRenderer SpriteRenderer;
	public Interval Interval;

	public AnimationCurve[] StrikeCurves;
	AnimationCurve current;

	public float Chance = 0.01f;

	void Update () {

		if(!Interval.Ready && current != null) {

			var color = SpriteRenderer.color;
			color.a = current.Evaluate(Interval.Fraction);
			SpriteRenderer.color = color;

		}

		if(Interval.Ready && Random.value < Chance) {

			current = StrikeCurves[Random.Range(0, StrikeCurves.Length)];

			Interval.Reset();

		}

	}

}
