/*
 * On start, the credits scene resets the camera position, cross-fades to the credits music and
 * fades in. Pressing back fades out and loads the menu scene.
 */
using UnityEngine;

public class CreditsUI : MonoBehaviour
{
	public AudioClip Music;

	void Start()
	{
		Game.Instance.GameCamera.transform.position = new Vector3(0, 0, -10);
		MusicManager.CrossFade(Music, true);
		Game.Instance.FadeIn();
	}

	void Update()
	{
		if (Game.Instance.Controls.MenuActions.Back.WasPressed)
		{
			Game.Instance.FadeThenLoadScene("Menu", "");
		}
	}
}
