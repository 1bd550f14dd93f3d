/*
 * When the Health dies, either fires an animation trigger or destroys the object at once, and also
 * spawns the InstantiateTransform if one is set.
 */
using UnityEngine;

public class DestroyOnDeath : MonoBehaviour
{
	public Animator Animator;
	public Health Health;
	public DestroyObject DestroyObject;
	public InstantiateTransform InstantiateTransform;
	public string AnimationTrigger = "";

	/// <summary>
	/// References left empty are filled from this GameObject. Without both Health and
	/// DestroyObject, no death handler is attached.
	/// </summary>
	void Start()
	{
		if (Health == null)
		{
			Health = GetComponent<Health>();
		}

		if (DestroyObject == null)
		{
			DestroyObject = GetComponent<DestroyObject>();
		}

		if (InstantiateTransform == null)
		{
			InstantiateTransform = GetComponent<InstantiateTransform>();
		}

		if (Health == null || DestroyObject == null)
			return;

		Health.Death += () =>
		{
			// With an Animator, destruction is left to the animation; without one, DoDestroy runs
			// immediately.
			if (Animator != null)
			{
				Animator.SetTrigger(AnimationTrigger);
			}
			else
			{
				DestroyObject.DoDestroy();
			}

			if (InstantiateTransform != null)
			{
				InstantiateTransform.DoInstantiate();
			}
		};
	}

	/// <summary>
	/// Overwrites all four references with this GameObject's components, including ones set by
	/// hand.
	/// </summary>
	[Sirenix.OdinInspector.Button]
	void GetComponents()
	{
		Animator = GetComponent<Animator>();
		Health = GetComponent<Health>();
		DestroyObject = GetComponent<DestroyObject>();
		InstantiateTransform = GetComponent<InstantiateTransform>();
	}
}
