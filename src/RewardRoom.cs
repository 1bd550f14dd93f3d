/*
 * Sets up a room that offers one weapon reward and opens and closes its doors from trigger
 * callbacks registered once in Start. The entry door opens only once the level has no live
 * enemies, and the container plays its reward only on a flawless run. FixedUpdate separately
 * unlocks the skull when no enemies remain and the player is near it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RewardRoom : MonoBehaviour
{
	[Header("Trigger Areas")]
	public TriggerArea EntryTrigger;
	public TriggerArea Entry2Trigger;
	public TriggerArea ExitTrigger;
	public TriggerArea Exit2Trigger;

	[Header("Animators")]
	public Animator EntryDoorAnimator;
	public Animator ExitDoorAnimator;
	public Animator SkullAnimator;
	public Animator ContainerAnimator;

	[Header("Reward")]
	public EquippablePickup EquippablePickup;
	public List<Weapon> RewardOptions;
	
	private RogueliteLevel level;

	void Start()
	{
		this.level = this.GetComponentInParent<RogueliteLevel>();

		// Initialize rewards
		var manager = FindObjectOfType<EquippableManager>();

		// Replaces any options assigned in the Inspector with every Weapon found under the
		// equippable manager.
		this.RewardOptions = manager.gameObject.GetComponentsInChildren<Weapon>().ToList();

		// Shuffles the options by a random key and takes the first one that is not the player's
		// current weapon; if no other weapon exists, the result is null.
		var reward = 
			this.RewardOptions
			.Where(e => e != Player.Instance.AttackAction.Weapon)
			.OrderBy(e => UnityEngine.Random.value)
			.FirstOrDefault();

		this.EquippablePickup.Initialize(reward);

		this.EntryTrigger.ColliderStay += (a, c) =>
		{
			// Open bottom door if all enemies are dead
			
			if (this.level.LiveEnemyCount == 0)
			{
				this.EntryDoorAnimator.SetBool("IsOpen", true);
			}
		};

		this.Entry2Trigger.TriggerEnter += (a, c) =>
		{
			this.EntryDoorAnimator.SetBool("IsOpen", false);

			if(this.level.Flawless)
			{
				this.ContainerAnimator.SetTrigger("Reward");
			}
		};

		this.ExitTrigger.ColliderStay += (a, c) =>
		{
			this.ExitDoorAnimator.SetBool("IsOpen", true);
		};

		this.Exit2Trigger.ColliderStay += (a, c) =>
		{
			this.ExitDoorAnimator.SetBool("IsOpen", false);
		};
	}

	void FixedUpdate()
	{
		 if (Player.Instance == null)
			return;

		float playerX = Player.Instance.transform.position.x;

		// The difference is signed, so a player anywhere to the right of the skull also counts as
		// close.
		bool close = this.SkullAnimator.transform.position.x - playerX < 15;

		 // Open skull entry if player is close enough and all enemies are dead.
		 
		if(this.level.LiveEnemyCount == 0 && close)
		{
			this.SkullAnimator.SetBool("IsOpenable", true);
		}
	}
}
