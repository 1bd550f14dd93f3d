using UnityEngine;

/// <summary>
/// Reports the trigger area and the 2D collider involved in the event.
/// </summary>
public delegate void ColliderEvent(TriggerArea area, Collider2D collider);

/// <summary>
/// A 2D trigger that reports the player's colliders: TriggerEnter as one enters, ColliderStay each
/// physics step while one stays. Triggered latches once the player has reached it.
/// </summary>
public class TriggerArea : MonoBehaviour
{
	public event ColliderEvent TriggerEnter;
	public event ColliderEvent ColliderStay;

	public bool Triggered { get; private set; }

	/// <summary>
	/// Collider callbacks still run while the component is disabled, hence the checks.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (enabled && collider.GetComponentInParent<Player>() != null)
		{
			Triggered = true;
			TriggerEnter?.Invoke(this, collider);
		}
	}

	void OnTriggerStay2D(Collider2D collider)
	{
		if (enabled && collider.GetComponentInParent<Player>() != null)
		{
			Triggered = true;
			ColliderStay?.Invoke(this, collider);
		}
	}
}
