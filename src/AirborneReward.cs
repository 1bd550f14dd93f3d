using UnityEngine;

/// <summary>
/// Off until AirborneRewardUpgrade enables it: then every Every seconds the player spends in the
/// air in one go earns Amount gems.
/// </summary>
public class AirborneReward : MonoBehaviour
{
	public float Every = 1;
	public int Amount = 10;

	Player player;
	float airTime;

	void Start()
	{
		player = GetComponentInParent<Player>();
	}

	void FixedUpdate()
	{
		if (player.JumpAction.Grounded)
		{
			airTime = 0;
			return;
		}
		airTime += player.Timeline.fixedDeltaTime;
		if (airTime >= Every)
		{
			airTime -= Every;
			player.Currency.Add(Amount, false);
		}
	}
}
