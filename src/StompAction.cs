using UnityEngine;

/// <summary>
/// Sits on the StompArea trigger under the player's feet: a falling player that touches another
/// body's HitArea deals Damage to it and bounces off. The stomped body's damage areas marked
/// DisableOnStomp stop hurting until it respawns.
/// </summary>
public class StompAction : MonoBehaviour
{
	public Damage Damage;
	public float BounceVelocity = 12;

	Player player;

	void Start()
	{
		player = GetComponentInParent<Player>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Stomp(other);
	}

	void OnTriggerStay2D(Collider2D other)
	{
		Stomp(other);
	}

	/// <summary>
	/// Collider callbacks still run while the component is disabled, hence the check.
	/// </summary>
	void Stomp(Collider2D other)
	{
		if (!enabled || player.Rigidbody2D.velocity.y >= 0)
		{
			return;
		}
		var hitArea = other.GetComponent<HitArea>();
		if (hitArea == null || hitArea.Health == player.Health)
		{
			return;
		}
		player.Rigidbody2D.velocity = new Vector2(player.Rigidbody2D.velocity.x, BounceVelocity);
		if (Damage.DoDamage(hitArea))
		{
			foreach (var area in hitArea.Health.GetComponentsInChildren<DamageAreaBase>())
			{
				if (area.DisableOnStomp)
				{
					area.enabled = false;
				}
			}
		}
	}
}
