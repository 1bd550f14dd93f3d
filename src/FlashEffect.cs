/*
 * Triggers a camera flash when called.
 */
using UnityEngine;

public class FlashEffect : MonoBehaviour
{
	public void DoFlash()
	{
		CameraFlash.Flash();
	}
}
