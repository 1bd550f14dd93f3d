/*
 * While flickering, toggles sprite visibility on each step the Interval is ready, and keeps the
 * sprite visible otherwise.
 */
using UnityEngine;

public class Flicker : MonoBehaviour
{
	public SpriteRenderer SpriteRenderer;
	public Interval Interval;

	bool flickering;

	public void StartFlicker()
	{
		flickering = true;
	}

	public void StopFlicker()
	{
		flickering = false;
		SpriteRenderer.enabled = true;
	}

	void FixedUpdate()
	{
		if (flickering && Interval.Ready)
		{
			SpriteRenderer.enabled = !SpriteRenderer.enabled;
		}
		else
		{
			// Steps where the interval is not ready, and any step while not flickering, force the
			// sprite visible.
			SpriteRenderer.enabled = true;
		}
	}
}
