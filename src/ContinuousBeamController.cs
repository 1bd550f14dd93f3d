/*
 * Turns its Animator's Active flag on at start or by level-script commands aimed at this
 * GameObject's name, and switches every listed beam on or off on request.
 */
using UnityEngine;

public class ContinuousBeamController : MonoBehaviour
{
	public Animator Animator;
	public ContinuousBeam[] Beams;
	public LevelSpawnInterpreter Interpreter;
	public bool ActivateOnStart;

	void Start()
	{
		if (ActivateOnStart)
		{
			Animator.SetBool("Active", true);
		}

		if (Interpreter == null)
			return;

		Interpreter.OnCommand += (c) =>
		{
			if (c[0] == gameObject.name)
			{
				// "ON" sets Active; any other second word clears it. The interpreter's Resume is
				// then invoked after either.
				if (c[1] == "ON")
				{
					Animator.SetBool("Active", true);
				}
				else
				{
					Animator.SetBool("Active", false);
				}

				Interpreter.Invoke("Resume", 0);
			}
		};
	}

	public void StartBeam()
	{
		foreach(var beam in Beams)
		{
			beam.EnableBeam = true;
		}
	}

	public void StopBeam()
	{
		foreach (var beam in Beams)
		{
			beam.EnableBeam = false;
		}
	}


}
