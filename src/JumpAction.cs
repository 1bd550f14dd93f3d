using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Jumps from the ground on Jump, dives down on Dive while airborne, and reports each landing with
/// the velocity the body had when it hit.
/// </summary>
public class JumpAction : MonoBehaviour
{
	public TorqueEffect TorqueEffect;
	public float JumpVelocity = 14;
	public float DiveVelocity = 20;
	public float JumpTorque = 360;
	public LayerMask GroundMask = ~0;
	public float GroundRadius = 0.1f;

	public UnityEvent UEJump = new UnityEvent();
	public UnityEvent<Vector2> UELand = new UnityEvent<Vector2>();

	public bool Grounded { get; private set; }

	Player player;
	Vector2 lastVelocity;

	void Start()
	{
		player = GetComponentInParent<Player>();
	}

	void Update()
	{
		if (player.Timeline.deltaTime <= 0 || !player.Rigidbody2D.simulated)
		{
			return;
		}
		var actions = Game.Instance.Controls.PlayerActions;
		var velocity = player.Rigidbody2D.velocity;
		if (Grounded && actions.Jump.WasPressed)
		{
			Grounded = false;
			player.Rigidbody2D.velocity = new Vector2(velocity.x, JumpVelocity);
			// Spins against the facing, so a jump to the right rolls forward.
			TorqueEffect.AddTorque(player.ProjectileSource.forward.x > 0 ? -JumpTorque : JumpTorque);
			UEJump.Invoke();
		}
		else if (!Grounded && actions.Dive.WasPressed)
		{
			player.Rigidbody2D.velocity = new Vector2(velocity.x, -DiveVelocity);
		}
	}

	/// <summary>
	/// A rising body is never grounded, so the step after a jump does not count as a landing.
	/// </summary>
	void FixedUpdate()
	{
		var velocity = player.Rigidbody2D.velocity;
		var wasGrounded = Grounded;
		Grounded = velocity.y <= 0.01f && TouchesGround();
		if (Grounded && !wasGrounded)
		{
			UELand.Invoke(lastVelocity);
		}
		lastVelocity = velocity;
	}

	bool TouchesGround()
	{
		var bounds = player.Collider.bounds;
		var feet = new Vector2(bounds.center.x, bounds.min.y);
		foreach (var collider in Physics2D.OverlapCircleAll(feet, GroundRadius, GroundMask))
		{
			if (!collider.isTrigger && collider.GetComponentInParent<Player>() != player)
			{
				return true;
			}
		}
		return false;
	}
}
