using UnityEngine;

/// <summary>
/// Reports the trigger area and the 2D collider involved in the event.
/// </summary>
public delegate void ColliderEvent(TriggerArea area, Collider2D collider);
