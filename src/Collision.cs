/*
 * Forwards 2D collision and trigger entry to UnityEvents wired in the inspector. Each contact
 * fires the parameterless event first and then the typed event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Unity serializes only concrete subclasses of a generic UnityEvent, so these make the typed
/// events editable.
/// </summary>
[Serializable]
public class UnityEventCollision2D : UnityEvent<Collision2D>{}

[Serializable]
public class UnityEventCollider2D : UnityEvent<Collider2D>{}

public class Collision : MonoBehaviour
{
	public UnityEvent UECollision;
	public UnityEvent UETrigger;

	public UnityEventCollision2D UECollisionParam;
	public UnityEventCollider2D UETriggerParam;

	void OnCollisionEnter2D(Collision2D collision)
	{
		UECollision.Invoke();
		UECollisionParam.Invoke(collision);
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		UETrigger.Invoke();
		UETriggerParam.Invoke(collider);
	}
}
