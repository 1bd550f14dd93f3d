/*
 * Drives a segmented boss that lives in lava. A "BOSS" command from the level interpreter pauses
 * the script and starts a loop of jumps, pokes and a chase, each ending with a fall back into the
 * lava. FixedUpdate integrates a hand-kept velocity under gravity and a speed cap, clamps x to
 * ±10, and records positions that the trailing segments replay. Teleport resets that record.
 * Health events update the UI and swap sprites below 333 health. On death the segments are blown
 * up one by one before the interpreter resumes and stops.
 */
using FundamentalGameplayKit;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static FundamentalGameplayKit.Targeting;

public class PusworksBoss : MonoBehaviour {

	[Header("Components")]
	public Animator Animator;
	public Health Health;
	public Transform[] Segments;
	public Chronos.Timeline Timeline;
	public Rigidbody2D Rigidbody2D;
	public Lava Lava;
	public LevelSpawnInterpreter Interpreter;
	public GemSpawner GemSpawner;
	public BossGem BossGem;

	[Header("UI")]
	public Slider HealthSlider;
	public Text HealthText;
	public CanvasGroup HealthCanvasGroup;

	[Header("Prefabs")]
	public Transform LavaDisturbancePrefab;
	public Transform LavaSplashPrefab;
	public PoolObject ExplosionPrefab;

	[Header("Audio")]
	public AudioClip TransitionMusic;
	public AudioClip BossMusic;

	private Player player;
	private bool enraged = false;
	private float baseMaxSpeed;

	private void Start() {

		baseMaxSpeed = MaxSpeed;

		// Once the player exists, its death stops the attack loop, restores the speed cap and
		// gravity, and lets the level script continue.
		WaitForPlayer.Wait( p => {

			player = p;

			player.Health.Death += () => {
				if ( sequence != null ) { StopCoroutine( sequence ); }
				MaxSpeed = baseMaxSpeed;
				useGravity = true;
				Interpreter.Resume();
			};

		});

		HealthCanvasGroup.alpha = 0;

		Interpreter.OnCommand += c => {

			if ( c[0] == "BOSS" ) {


				Debug.Log( "Boss" );

				sequence = StartCoroutine( Sequence() );
				Interpreter.Pause();

			}

		};

		// Captured by the Hurt handler, so the sprite swap starts at most once.
		bool hasSwapped = false;

		Health.Hurt += () => {

			// The slider shows health as a 0–1 fraction of Max.
			HealthSlider.value = Health.Value / Health.Max;
			HealthText.text = Mathf.FloorToInt( Health.Value ) + "/" + Mathf.FloorToInt( Health.Max );

			if ( Health.Value < 333 && !hasSwapped ) {

				hasSwapped = true;
				StartCoroutine( SwapSprites() );

			}

		};

		Health.Death += () => {
			StopCoroutine( sequence );
			StartCoroutine( Death() );
		};

	}

	[Header("Movement")]
	public float MaxSpeed = 10;
	public int HistoryLength = 500;
	public int SegmentOffset = 30;
	public float UpForce = 100;
	public float SideForce = 10;
	public float Gravity = 9;
	public float FollowForce = 3;

	[Header("Effects")]
	public float LavaDisturbance = 1;
	public float LavaDisturbanceSplash = 4;
	public float CameraKickAmount = 4;
	public float CameraShakeAmount = 4;

	[Header("State")]
	public bool TrackBelowLava = true;

	private Vector2 velocity = Vector2.zero;
	private List<Vector3> history = new List<Vector3>();
	private bool useGravity = true;

	private Transform lastDisturbance;

	private Coroutine sequence = null;

	IEnumerator SwapSprites() {

		var pool = ObjectPoolManager.GetPool( ExplosionPrefab );

		// Ordered by sibling index, so sprites swap in hierarchy order 0.2 s apart, with velocity
		// halved at each.
		foreach ( var sprite in GetComponentsInChildren<AltSprite>().OrderBy( d => d.transform.GetSiblingIndex() ) ) {

			velocity *= 0.5f;
			sprite.Swap();

			var flash = sprite.GetComponent<FlashSprite>();
			if ( flash != null ) { flash.DoFlash(); }

			pool.Instantiate( sprite.transform.position + (Vector3)Random.insideUnitCircle * 3, Quaternion.identity, null );

			yield return Timeline.WaitForSeconds( 0.2f );

		}

		// Set only after every sprite has swapped. It raises the chase speed, the tracking rate
		// and the side pull, and shortens the telegraph.
		enraged = true;

	}

	IEnumerator Death() {

		var pool = ObjectPoolManager.GetPool( ExplosionPrefab );

		// Colliders go off first, so nothing hits or is hit during the sequence; FixedUpdate has
		// already stopped moving the dead boss.
		foreach ( var col in GetComponentsInChildren<Collider2D>() ) {

			col.enabled = false;

		}

		for ( int i = 0 ; i < Segments.Length ; i++ ) {

			var segment = Segments[i];

			// Five flashes and explosions per segment, each followed by a wait of 0.03–0.13 s,
			// before the segment is hidden.
			for ( int j = 0 ; j < 5 ; j++ ) {

				foreach ( var flash in segment.GetComponentsInChildren<FlashSprite>() ) {
					flash.DoFlash();
				}

				pool.Instantiate( segment.position + (Vector3)Random.insideUnitCircle * 3, Quaternion.identity, null );

				yield return Timeline.WaitForSeconds( 0.03f + Random.value * 0.1f );

			}

			segment.gameObject.SetActive( false );

		}


		Interpreter.Resume();
		Interpreter.Stop();
		BossGem.Release();

	}

	void StartBossMusic() {
		MusicManager.CrossFade(BossMusic, true);
	}

	IEnumerator Sequence() {

		MusicManager.CrossFade(TransitionMusic, false);
		// Boss music starts 3 seconds after the transition track begins.
		Invoke("StartBossMusic", 3f);

		while ( Health.IsAlive && player != null ) {

			yield return Jump(false);
			yield return Poke();
			yield return Jump(true);
			yield return Poke();
			yield return Follow();
			yield return Poke();

		}

		Interpreter.Resume();

	}

	IEnumerator WaitForFallIntoLava( float sideForce ) {

		Debug.Log( "WaitForFallIntoLava::Start" );

		bool hasSplashed = false;

		// The fall ends once the boss drops below y = -30 or the player is gone.
		while ( transform.position.y > -30 && player != null ) {

			yield return new WaitForFixedUpdate();

			// Splashes once on the way down, as soon as the boss is less than 3 units above the
			// lava surface.
			if ( !hasSplashed && velocity.y < 0 ) {

				if ( Lava.GetSurfaceLevel( transform.position ).y + 3 > transform.position.y ) {

					LavaSplash( false );

					hasSplashed = true;

				}

			}

			if ( player == null ) { break; }

			// The pull is horizontal only and capped at 5. A player 12 units to the right gives 5
			// × sideForce × dt added to velocity.x each step.
			var pull = (Vector2)(player.transform.position - transform.position);
			pull.y = 0;

			if ( pull.magnitude > 5 ) {
				pull = pull.normalized * 5;
			}

			velocity.x += pull.x * sideForce * Timeline.fixedDeltaTime;

		}

		Debug.Log( "WaitForFallIntoLava::End" );

	}

	IEnumerator Follow() {

		float maxSpeed = MaxSpeed;
		// The speed cap is raised for the chase and restored afterwards, or when the player's death
		// stops it; the chase always ends within 8 seconds.
		MaxSpeed = enraged ? 24 : 20;

		// Starts under the lava at x = 0 with no velocity.
		Teleport( Vector3.down * 10 );

		velocity = Vector2.zero;

		float timer = 0;

		while ( player != null && timer < 8 ) {

			yield return new WaitForFixedUpdate();

			if ( player == null ) { break; }

			timer += Timeline.fixedDeltaTime;

			// The pull ramps up with time: FollowForce × 0.25 at the start, × 0.5 at 2.5 s, and ×
			// 1.25 from 5 s on.
			float intensity = Mathf.Min( 1, timer / 5 );
			intensity = (intensity * intensity + 0.25f) * FollowForce;

			var dir = (Vector2)(player.transform.position - transform.position).normalized;

			velocity += dir * intensity * Timeline.fixedDeltaTime;
			// Against FixedUpdate's full downward Gravity (while useGravity is set), this leaves a
			// net pull of 0.1 × Gravity downward.
			velocity += Vector2.up * Gravity * 0.9f * Timeline.fixedDeltaTime;

		}

		MaxSpeed = maxSpeed;

		yield return WaitForFallIntoLava( 0 );

	}

	IEnumerator Jump( bool tracking ) {

		// The int overload of Random.Range excludes its maximum, so x is -8 or 0.
		Teleport( new Vector3( Random.Range( -1, 1 ) * 8, -20, 0 ) );

		float timer = 0;

		lastDisturbance = Instantiate( LavaDisturbancePrefab, Lava.GetSurfaceLevel( transform.position ), LavaDisturbancePrefab.rotation );

		bool telegraphSplashed = false;
		float trackTime = 3;

		while ( timer < trackTime && player != null ) {

			yield return new WaitForFixedUpdate();

			timer += Timeline.fixedDeltaTime;

			// Slides x toward the player by dt of the gap each step (×1.5 when enraged) until the
			// telegraph splash.
			if ( tracking && player != null && !telegraphSplashed ) {

				transform.position =
					Vector3.Lerp( transform.position,
					new Vector3( player.transform.position.x, transform.position.y, 0 ),
					Timeline.fixedDeltaTime * (enraged ? 1.5f : 1) );

			}

			// With trackTime 3, the telegraph splash comes at 2 s, or at 2.35 s when enraged.
			if ( !telegraphSplashed && timer > trackTime - (enraged ? 0.65f : 1) ) {

				telegraphSplashed = true;
				LavaSplash( true );

			}

			// Net of FixedUpdate's gravity, the boss drifts up at 0.1 × Gravity while waiting
			// under the lava.
			velocity += Vector2.up * Gravity * 1.1f * Timeline.fixedDeltaTime;

			Lava.AddForceAtX( transform.position.x, Random.value * LavaDisturbance );

			lastDisturbance.transform.position = Lava.GetSurfaceLevel( transform.position );

		}

		Debug.Log( "Jump" );

		// Velocity is replaced, not added to, and FixedUpdate trims it to MaxSpeed.
		velocity = Vector2.up * UpForce;
		LavaSplash( true );

		yield return WaitForFallIntoLava( (enraged ? 1.5f : 1) * SideForce );

	}

	IEnumerator Poke() {

		if ( player == null ) { yield break; }

		velocity = Vector2.zero;

		Teleport( new Vector3( 0, -10, 0 ) );

		Instantiate( LavaDisturbancePrefab, Lava.GetSurfaceLevel( transform.position ), LavaDisturbancePrefab.rotation );

		while ( transform.position.y < Lava.GetSurfaceLevel( transform.position ).y - 3 ) {

			yield return new WaitForFixedUpdate();

			velocity += Vector2.up * Gravity * 1.1f * Timeline.fixedDeltaTime;

		}

		if ( player != null ) {

			// Adds 2 toward the side of the boss that faces away from the player.
			velocity.x += transform.position.x > player.transform.position.x ? 2 : -2;

		}

		// With the default MaxSpeed of 10, FixedUpdate's cap trims this launch.
		velocity.y += 20;

		LavaSplash( true );
		Animator.SetTrigger( "PokeShoot" );

		yield return WaitForFallIntoLava( 0 );

	}

	void LavaSplash( bool direction ) {

		Lava.AddForceAtX( transform.position.x, LavaDisturbanceSplash );
		Instantiate( LavaSplashPrefab, Lava.GetSurfaceLevel( transform.position ), LavaSplashPrefab.rotation );

		// The direction flag only picks an upward or downward camera kick.
		CameraKick.Kick( (direction ? Vector2.up : Vector2.down) * CameraKickAmount );
		CameraShake.Shake( CameraShakeAmount );

	}

	void Teleport( Vector3 position ) {

		// The history is cleared and given a single point, so every segment lookup clamps to index
		// 0 and all segments sit at the new spot.
		history.Clear();

		transform.position = position;
		velocity = Vector2.zero;

		history.Add( position );

		foreach ( var segment in Segments ) {
			segment.position = position;
		}

	}

	void FixedUpdate() {

		if ( !Health.IsAlive ) { return; }

		transform.position += (Vector3)velocity * Timeline.fixedDeltaTime;

		if ( useGravity ) {

			velocity += Vector2.down * Gravity * Timeline.fixedDeltaTime;

		}

		if ( velocity.magnitude > MaxSpeed ) {

			velocity = velocity.normalized * MaxSpeed;

		}

		// Horizontal position is kept within -10..10 regardless of velocity.
		if ( transform.position.x < -10 ) {
			transform.position = new Vector3( -10, transform.position.y, 0 );
		}

		if ( transform.position.x > 10 ) {
			transform.position = new Vector3( 10, transform.position.y, 0 );
		}

		history.Add( transform.position );

		// The history is capped at HistoryLength entries, oldest removed first.
		if ( history.Count > HistoryLength ) {

			history.RemoveAt( 0 );

		}

		for ( int i = 0 ; i < Segments.Length ; i++ ) {

			var segment = Segments[i];

			// Segment i shows the head's position i × SegmentOffset steps ago. With an offset of
			// 30, segment 2 sits where the head was 60 fixed steps back; the index clamps to 0
			// while the history is short.
			int offset = i * SegmentOffset;

			var position = history[Mathf.Max( 0, history.Count - 1 - offset )];
			// The point three steps earlier gives the heading, and the segment is turned 90°
			// beyond it.
			var previous = history[Mathf.Max( 0, history.Count - 4 - offset )];

			var dir = position - previous;

			segment.position = position;
			segment.rotation =
				Quaternion.Euler( 0, 0, 90 ) * MathUtil.Rotation2DFromDirection( dir.normalized );

		}

		if ( player != null ) {
			// Once the player is known, the health bar fades in over one second of timeline time.
			HealthCanvasGroup.alpha = Mathf.Min( 1, HealthCanvasGroup.alpha + Timeline.fixedDeltaTime );
		}

	}

}
