using UnityEngine;

public class ContinueAnimation : MonoBehaviour
{
	public Animator Animator;
	public string Trigger = "Continue";

	/// <summary>
	/// Polled once a frame, as the press is, so it is neither missed nor seen twice.
	/// </summary>
	void Update()
	{
		if (Game.Instance.Controls.MenuActions.Ok.WasPressed)
		{
			Animator.SetTrigger(Trigger);
		}
	}
}
