using UnityEngine;

/// <summary>
/// Holds the equipped Ultimate and keeps its Using flag on while the Ultimate action is held; the
/// Ultimate fires itself.
/// </summary>
public class UltimateAction : MonoBehaviour
{
	public Ultimate Ultimate;

	Player player;

	public int ChargesCurrent => Ultimate == null ? 0 : Mathf.FloorToInt(player.UltimatePower.Value / Ultimate.Cost);

	void Start()
	{
		player = GetComponentInParent<Player>();
	}

	void FixedUpdate()
	{
		if (Ultimate != null)
		{
			Ultimate.Using = player.Timeline.fixedDeltaTime > 0 && Game.Instance.Controls.PlayerActions.Ultimate.IsPressed;
		}
	}
}
