/*
 * An enemy that climbs under a steady upward force until TimeToExplode runs out, then takes damage
 * equal to its remaining health. Death from any cause runs a randomly delayed, quickening flash
 * sequence before the base death handling. AI and DoExplode both check the exploding flag before
 * acting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Balloon : Enemy {

	public float Acceleration = 1000;
	public float TimeToExplode = 4;

	public Damage SelfDamage;

	bool exploding = false;

	public override void Respawn() {
		base.Respawn();

		HitArea.enabled = true;
		TouchDamageArea.enabled = true;

	}

	public override void OnDeath() {

		StartCoroutine( DoExplode() );

	}

	public override IEnumerator AI() {

		yield return base.AI();

		var timer = TimeToExplode;

		while ( Health.IsAlive && timer > 0 && !exploding ) {

			yield return new WaitForFixedUpdate();

			timer -= Timeline.fixedDeltaTime;

			Timeline.rigidbody2D.AddForce( Vector2.up * Acceleration * Timeline.fixedDeltaTime );

		}

		if ( !exploding ) {

			// Deals damage equal to the remaining health, using SelfDamage, rather than starting
			// DoExplode directly.
			Health.DoDamage( Health.Value, SelfDamage, false );

		}

	}

	IEnumerator DoExplode() {

		if ( exploding ) { yield break; }

		// Turned off so the dying balloon can neither be hit nor deal touch damage; Respawn turns
		// them back on.
		HitArea.enabled = false;
		TouchDamageArea.enabled = false;

		int flashes = 5;

		// A random wait of 0 to 0.5 seconds, so balloons that die together don't flash in step.
		yield return Timeline.WaitForSeconds( UnityEngine.Random.value * 0.5f );

		while ( flashes > 0 ) {

			// Waits shrink as flashes count down: 5/25 = 0.2 s, then 0.16, 0.12, 0.08 and 0.04 s,
			// so the flashing speeds up before base.OnDeath.
			yield return Timeline.WaitForSeconds( flashes / 25f );

			FlashSprite.DoFlash();

			flashes--;

		}

		base.OnDeath();

	}

}
