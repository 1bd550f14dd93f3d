/*
 * Asks the music manager to cross-fade to this clip on start.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

	public AudioClip Music;

	void Start () {

		MusicManager.CrossFade (Music, false);

	}

}
