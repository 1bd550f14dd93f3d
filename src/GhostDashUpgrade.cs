/*
 * Makes the player pass through things while dashing. When a dash starts, the collider moves to
 * the Ghost layer, stomping is disabled and a sprite trail is shown. When it ends, the saved layer
 * and stomping are restored. Start re-equips an instance already marked equipped once a player
 * exists.
 */
using System;
using UnityEngine;

public class GhostDashUpgrade : Upgrade
{
	public float Distance = 8;
	public SpriteTrail Trail;
	public bool LimitByWorldBounds = true;
	public LayerMask LayerMask;
	public LayerMask LayerMaskNoBounds;
	private int defaultLayer;
	private LayerMask layerMask => LimitByWorldBounds ? LayerMask : LayerMaskNoBounds;

	void Start()
	{
		if(IsEquipped)
		{
			WaitForPlayer.Wait(player => Equip(player));
		}
	}

	public override void Equip(Player player)
	{
		// Each pass below adds new dash handlers, so this check keeps them from stacking when
		// Equip runs more than once.
		if(player.EquippedItems.Contains(this))
		{
			return;
		}
		base.Equip(player);
		Trail.enabled = false;
		Trail.Source = player.FlashSprite.SpriteRenderer;
		// Saved before any dash so DashEnded can put the collider back on its own layer.
		defaultLayer = player.Collider.gameObject.layer;
		player.DashAction.DashStarted += (dashAction) =>
		{
			player.Collider.gameObject.layer = LayerMask.NameToLayer("Ghost");
			player.StompArea.enabled = false;
			player.StompAction.enabled = false;
			player.FlashSprite.DoFlash();
			Trail.enabled = true;
		};
		player.DashAction.DashEnded += (dashAction) =>
		{
			player.Collider.gameObject.layer = defaultLayer;
			player.StompArea.enabled = true;
			player.StompAction.enabled = true;
			Trail.enabled = false;
		};
	}
}
