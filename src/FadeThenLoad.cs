/*
 * Fades out and loads the named scene, passing an empty second argument.
 */
using UnityEngine;

public class FadeThenLoad : MonoBehaviour
{
	public void LoadScene(string scene)
	{
		Game.Instance.FadeThenLoadScene(scene, "");
	}
}
