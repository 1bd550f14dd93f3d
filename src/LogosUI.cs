using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class LogosUI : MonoBehaviour 
{
	public Animator CuddleAnimator;
	public AudioSource Pling;
	public VideoClip SollenexLogoClip;

	void Start()
	{
		Debug.Log ("Desktop");

		var videoObject = new GameObject();
		var player = videoObject.AddComponent<UnityEngine.Video.VideoPlayer>();

		player.clip = SollenexLogoClip;
		player.renderMode = VideoRenderMode.CameraNearPlane;
		player.targetCamera = Camera.main;
		player.isLooping = false;
		player.playOnAwake = false;
		// The logo video plays onto the main camera's near plane, and the animator sequence starts
		// when the clip reaches its end.
		player.Play();

		player.loopPointReached += lp => 
		{
			Debug.Log("Logo shown");
			CuddleAnimator.SetTrigger ("Cuddle");
		};
	}

	public void PlayPling()
	{
		Pling.Play ();
	}

	public void GoToMenu()
	{
		SceneManager.LoadScene ("Select Slot");
	}

	/// <summary>
	/// These methods are meant to be called by animation events. Japanese and Korean system
	/// languages get an extra "Zensalio" animation before the menu.
	/// </summary>
	public void CuddleDone()
	{
		if (Application.systemLanguage == SystemLanguage.Japanese || Application.systemLanguage == SystemLanguage.Korean)
		{
			CuddleAnimator.SetTrigger ("Zensalio");
		}
		else
		{
			GoToMenu ();
		}
	}

	public void ZensalioDone()
	{
		GoToMenu ();
	}
}
