/*
 * Update starts a dash on Dash when the cooldown is ready and time runs; FixedUpdate then holds
 * horizontal velocity at Speed, with gravity off, until Duration runs out on the player's
 * timeline. Cancel ends the dash, restores the saved gravity scale and restarts the cooldown.
 */
using UnityEngine;

/// <summary>
/// Dashes the way the player faces on Dash: a short flight at Speed without gravity, then a
/// cooldown.
/// </summary>
public class DashAction : MonoBehaviour
{
	public float Speed = 25;
	public float Duration = 0.2f;
	public Interval Cooldown = new Interval { Length = 0.5f };

	public event DashEventHandler DashStarted;
	public event DashEventHandler DashEnded;

	public bool Dashing { get; private set; }

	Player player;
	float timeLeft;
	float direction;
	float gravityScale;

	void Start()
	{
		player = GetComponentInParent<Player>();
		Cooldown.Timeline = player.Timeline;
		// Made ready at start, so the first dash needs no wait.
		Cooldown.MakeReady();
	}

	void Update()
	{
		if (Dashing || player.Timeline.deltaTime <= 0 || !player.Rigidbody2D.simulated || !Cooldown.Ready)
		{
			return;
		}
		if (Game.Instance.Controls.PlayerActions.Dash.WasPressed)
		{
			Dashing = true;
			timeLeft = Duration;
			// A forward x of exactly 0 counts as facing left.
			direction = player.ProjectileSource.forward.x > 0 ? 1 : -1;
			gravityScale = player.Rigidbody2D.gravityScale;
			player.Rigidbody2D.gravityScale = 0;
			DashStarted?.Invoke(this);
		}
	}

	void FixedUpdate()
	{
		if (!Dashing)
		{
			return;
		}
		player.Rigidbody2D.velocity = new Vector2(direction * Speed, 0);
		timeLeft -= player.Timeline.fixedDeltaTime;
		if (timeLeft <= 0)
		{
			Cancel();
		}
	}

	public void Cancel()
	{
		if (!Dashing)
		{
			return;
		}
		Dashing = false;
		// This puts back the gravity scale saved when the dash began.
		player.Rigidbody2D.gravityScale = gravityScale;
		Cooldown.Reset();
		DashEnded?.Invoke(this);
	}
}
