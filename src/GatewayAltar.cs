using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GatewayAltar : MonoBehaviour
{
	public string Scene = "";
	public Animator Animator;
	public SpriteRenderer Gem;

	/// <summary>
	/// The gemVisible flag is only logged; every call fires the Spawn trigger.
	/// </summary>
	public void Set(bool gemVisible)
	{
		Debug.Log(Scene + " : " + gemVisible);
		Animator.SetTrigger("Spawn");
	}
}
