/*
 * While Target has no transform, fills it with the player's each physics step, so targeting picks
 * up whenever a player exists.
 */
using FundamentalGameplayKit;
using UnityEngine;
using static FundamentalGameplayKit.Targeting;

public class SetTargetToPlayer : MonoBehaviour {

	public Target Target;

	void FixedUpdate() {
		
		if ( Target.Transform == null ) {
			var player = Player.Instance;
			if ( player != null ) {
				Target.Transform = player.transform;
			}
		}

	}

}
