/*
 * Base for items a player collects once. Subclasses apply their effect and then call Pickup here,
 * which marks the item taken, runs the optional destroy hook and plays the clip at the item's
 * position. Respawn clears the flag and restarts the delay clock.
 */
using Chronos;
using UnityEngine;

public class BasePickup : MonoBehaviour, IRecyclable
{
	public string DisplayName = "";
	public float AttractMultiplier = 1;
	public float PickupDelay = 0.35f;

	[Header("Audio")]
	public AudioClip PickupClip;
	public float Volume = 0.2f;

	float spawnTime;

	public DestroyObject DestroyObj;
	public bool HasBeenPickedUp
	{
		get
		{
			return hasBeenPickedUp;
		}
	}
	protected bool hasBeenPickedUp = false;

	public virtual bool CanPickup(Player player)
	{
		// Uses Time.time rather than the Timeline. With the default 0.35, an item respawned at
		// 10.0 becomes collectable after 10.35.
		return Time.time - spawnTime > PickupDelay;
	}

	public virtual void Pickup(Player player)
	{
		hasBeenPickedUp = true;

		if(DestroyObj != null)
		{
			DestroyObj.DoDestroy();
		}

		SoundManager.PlayAtPosition(transform.position, PickupClip, Volume);
	}

	public Timeline Timeline;
	public void Despawn()
	{
	}

	public void Respawn()
	{
		spawnTime = Time.time;
		hasBeenPickedUp = false;
	}
}
