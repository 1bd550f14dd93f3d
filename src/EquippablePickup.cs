/*
 * Dropped equipment that is collected when the player's center comes within PickupRadius, checked
 * every physics step. Initialize must run first: it stores the item, shows its icon, plays the
 * spawn sound and reads any HealthOnEquip amount. Collecting heals by that amount before
 * equipping.
 */
using System.Collections;
using System.Collections.Generic;
using Chronos;
using UnityEngine;

public class EquippablePickup : BasePickup
{
	public float PickupRadius = 1;
	public Equippable Equippable;

	public SpriteRenderer Icon;
	public SpriteRenderer HeartIcon;

	public AudioClip SpawnClip;

	float healthAmount = 1;

	public void Initialize(Equippable equippable)
	{
		Equippable = equippable;
		Icon.sprite = equippable.Icon;
		SoundManager.PlayAtPosition(transform.position, SpawnClip, 1f);

		HealthOnEquip healthOnEquip = equippable.GetComponent<HealthOnEquip>();

		if(healthOnEquip != null)
		{
			healthAmount = healthOnEquip.Amount;
		}

		// Items with health of 1 or less keep the single prefab heart and skip the swell
		// animation.
		if(healthAmount <= 1)
		{
			return;
		}

		List<Swell> swells = new List<Swell>();
		swells.Add(HeartIcon.GetComponent<Swell>());
		for(int i = 1; i < Mathf.FloorToInt(healthAmount); i++)
		{
			// Each copy sits 6/16 units further right and draws above the one before it. For
			// example, healthAmount 3.7 floors to 3 and gives hearts at offsets 0, 0.375 and 0.75.
			SpriteRenderer newHeart = Instantiate<SpriteRenderer>(HeartIcon, HeartIcon.transform.position + (Vector3.right * 6 / 16f * i), HeartIcon.transform.rotation, HeartIcon.transform.parent);
			newHeart.sortingOrder = HeartIcon.sortingOrder + i;
			swells.Add(newHeart.GetComponent<Swell>());
		}

		StartCoroutine(SwellHearts(swells));
	}

	IEnumerator SwellHearts(List<Swell> swells)
	{
		foreach(Swell swell in swells)
		{
			// The wait runs on the Timeline, so the stagger follows this object's time scale.
			yield return Timeline.WaitForSeconds(0.1f);
			swell.DoSwell();
		}

		yield return null;
	}

	void FixedUpdate()
	{
		if(Player.Instance == null)
		{
			return;
		}

		float distance = Vector3.Distance(Player.Instance.Center, transform.position);

		if(distance < PickupRadius)
		{
			Pickup(Player.Instance);
		}
	}

	public override void Pickup(Player player)
	{
		if(hasBeenPickedUp)
		{
			return;
		}

		player.Health.DoHeal(healthAmount);
		Equippable.Equip(player);

		player.Pickup(this);

		base.Pickup(player);
	}
}
