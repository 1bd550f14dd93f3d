/*
 * Passes fade-in and fade-out requests through to CameraFade.
 */
using UnityEngine;

public class FadeEffect : MonoBehaviour
{
	public void DoFadeIn()
	{
		CameraFade.FadeIn();
	}

	public void DoFadeOut()
	{
		CameraFade.FadeOut();
	}
}
