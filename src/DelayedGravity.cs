using UnityEngine;

/// <summary>
/// Resets gravity to its original scale on each respawn and switches to Gravity after Delay
/// seconds.
/// </summary>
public class DelayedGravity : MonoBehaviour, IRecyclable
{
	public Rigidbody2D Rigidbody2D;
	public float Gravity = 1;
	public float Delay = 1;

	float baseGravity;
	Chronos.Timeline timeline;

	void Awake()
	{
		baseGravity = Rigidbody2D.gravityScale;
		timeline = GetComponent<Chronos.Timeline>();
	}

	void Start()
    {
		Respawn();
	}

	public void Despawn()
	{

	}

	public void Respawn()
	{
		if (timeline != null)
		{
			// With a Chronos timeline the change goes through its rigidbody wrapper so time
			// scaling is respected.
			timeline.rigidbody2D.gravityScale = baseGravity;
		}
		else
		{
			Rigidbody2D.gravityScale = baseGravity;
		}
		// Unity Invoke runs on unscaled Unity time, not the Chronos timeline. A switch still pending
		// from the previous spawn is dropped first.
		CancelInvoke("DoSetGravity");
		Invoke("DoSetGravity", Delay);
	}

	public void DoSetGravity()
	{
		// Cancels pending calls so an early manual call is not overwritten later.
		CancelInvoke("DoSetGravity");

		if (timeline != null)
		{
			timeline.rigidbody2D.gravityScale = Gravity;
			return;
		}

		Rigidbody2D.gravityScale = Gravity;
	}
}
