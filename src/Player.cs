using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chronos;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The one live player: holds its parts, walks left and right on the Left/Right actions, collects
/// the pickups it touches, and is destroyed when its Health dies.
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// The live player; null once it has died or been destroyed.
	/// </summary>
	public static Player Instance { get; private set; }

	[Header("Components")]
	public Health Health;
	public UltimatePower UltimatePower;
	public Currency Currency;
	public Experience Experience;
	public AttackAction AttackAction;
	public JumpAction JumpAction;
	public DashAction DashAction;
	public StompAction StompAction;
	/// <summary>
	/// The trigger under the feet whose contacts StompAction receives.
	/// </summary>
	public Collider2D StompArea;
	public AttractAction AttractAction;
	public UltimateAction UltimateAction;
	public FlashSprite FlashSprite;
	public Animator AnimatorEffects;
	public Rigidbody2D Rigidbody2D;
	/// <summary>
	/// The body's solid collider.
	/// </summary>
	public Collider2D Collider;
	/// <summary>
	/// The muzzle; its forward points the way the player faces.
	/// </summary>
	public Transform ProjectileSource;
	public Timeline Timeline;

	[Header("Parameters")]
	public float Speed = 8;
	public float Acceleration = 20;
	public Vector3 CenterOffset = Vector3.up * 0.5f;
	public float ShotSpeed = 5;
	/// <summary>
	/// Spread multiplier of the weapons: lower is tighter.
	/// </summary>
	public float Accuracy = 1;
	public bool LevelUpChooseWeapons;

	public List<Equippable> EquippedItems = new List<Equippable>();
	/// <summary>
	/// Raised by Equippable.Equip once the item is in EquippedItems.
	/// </summary>
	public EquippableHandler Equipped;

	public UnityEvent UEEnterLevel = new UnityEvent();
	/// <summary>
	/// Raised by Pickup with each pickup that reports its collection.
	/// </summary>
	public UnityEvent<BasePickup, Player> UEPickup = new UnityEvent<BasePickup, Player>();

	public Vector3 Center => transform.position + CenterOffset;
	public Controls Controls => Game.Instance.Controls;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// A death clears Instance at once; the object goes at the end of the frame. The starting items
	/// are equipped a frame later, once every part has started, as a pickup would equip them.
	/// </summary>
	IEnumerator Start()
	{
		Health.Death += () =>
		{
			Instance = null;
			Destroy(gameObject);
		};
		yield return null;
		StoreManager.Load("Save", (s, e) => EquipStartingItems((Save)s));
	}

	/// <summary>
	/// The kit of the selected arcade character where the scene holds it, else the save's
	/// loadout; ids that name no item are left out.
	/// </summary>
	void EquipStartingItems(Save save)
	{
		var character = FindObjectsOfType<Character>().FirstOrDefault(c => c.name == save.SelectedCharacter);
		var items = character != null ? character.Equipment : FindObjectOfType<EquippableManager>() == null ? new List<Equippable>()
			: new[] { save.EquippedWeapon, save.EquippedUltimate }.Concat(save.EquippedUpgrades).Select(EquippableManager.GetByName).Where(e => e != null).ToList();
		foreach (var item in items)
		{
			item.Equip(this);
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Walks toward the Left/Right input; a dash or a body taken out of the simulation is left alone.
	/// </summary>
	void FixedUpdate()
	{
		if (DashAction.Dashing || !Rigidbody2D.simulated)
		{
			return;
		}
		var input = Controls.PlayerActions.Right.Value - Controls.PlayerActions.Left.Value;
		var velocity = Rigidbody2D.velocity;
		velocity.x = Mathf.Lerp(velocity.x, input * Speed, Mathf.Clamp01(Acceleration * Timeline.fixedDeltaTime));
		Rigidbody2D.velocity = velocity;
		if (input != 0 && Timeline.fixedDeltaTime > 0)
		{
			ProjectileSource.rotation = Quaternion.LookRotation(input > 0 ? Vector3.right : Vector3.left);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Collect(other);
	}

	void OnTriggerStay2D(Collider2D other)
	{
		Collect(other);
	}

	/// <summary>
	/// Collects a touched pickup once its own delay allows it.
	/// </summary>
	void Collect(Collider2D other)
	{
		var pickup = other.GetComponentInParent<BasePickup>();
		if (pickup != null && !pickup.HasBeenPickedUp && pickup.CanPickup(this))
		{
			pickup.Pickup(this);
		}
	}

	/// <summary>
	/// Called by a pickup after it has applied its effect.
	/// </summary>
	public void Pickup(BasePickup pickup)
	{
		UEPickup.Invoke(pickup, this);
	}

	public void OnEnterLevel()
	{
		UEEnterLevel.Invoke();
	}

	/// <summary>
	/// The level is won: the player stops where it is, and stays alive for the next level.
	/// </summary>
	public void OnExitLevel()
	{
		DashAction.Cancel();
		JumpAction.TorqueEffect.Clear();
		Rigidbody2D.velocity = Vector2.zero;
	}
}
