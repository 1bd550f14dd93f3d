using UnityEngine;

/// <summary>
/// Pulls the pickups within Radius of the player's centre toward it with Force, scaled by each
/// pickup's AttractMultiplier.
/// </summary>
public class AttractAction : MonoBehaviour
{
	public float Radius;
	public float Force = 1000;
	public LayerMask PickupMask = ~0;

	Player player;

	void Start()
	{
		player = GetComponentInParent<Player>();
	}

	void FixedUpdate()
	{
		if (Radius <= 0)
		{
			return;
		}
		var center = player.Center;
		foreach (var collider in Physics2D.OverlapCircleAll(center, Radius, PickupMask))
		{
			var pickup = collider.GetComponentInParent<BasePickup>();
			var body = collider.attachedRigidbody;
			if (pickup == null || body == null || pickup.HasBeenPickedUp)
			{
				continue;
			}
			var delta = (Vector2)(center - pickup.transform.position);
			body.AddForce(delta.normalized * Force * pickup.AttractMultiplier * player.Timeline.fixedDeltaTime);
		}
	}
}
