using UnityEngine;

public class ContinueAnimation : MonoBehaviour
{
	public Animator Animator;
	public string Trigger = "Continue";

	/// <summary>
	/// Polled in FixedUpdate, so a press seen only in a frame without a physics step can be missed.
	/// </summary>
	void FixedUpdate()
	{
		if (Game.Instance.Controls.MenuActions.Ok.WasPressed)
		{
			Animator.SetTrigger(Trigger);
		}
	}
}
