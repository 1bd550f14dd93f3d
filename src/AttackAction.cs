using UnityEngine;

/// <summary>
/// Uses the held Weapon while Attack is held, whenever its interval is ready.
/// </summary>
public class AttackAction : MonoBehaviour
{
	public Weapon Weapon;

	Player player;

	void Start()
	{
		player = GetComponentInParent<Player>();
	}

	void FixedUpdate()
	{
		if (Weapon == null || player.Timeline.fixedDeltaTime <= 0)
		{
			return;
		}
		if (Game.Instance.Controls.PlayerActions.Attack.IsPressed && Weapon.Interval.Ready)
		{
			Weapon.Use(player);
		}
	}
}
