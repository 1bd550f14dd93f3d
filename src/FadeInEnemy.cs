/*
 * Fades an enemy in after each respawn. Its sprites are lerped from black to the colors recorded
 * in Awake over the Length interval, and the object stays on the "Fade In" layer meanwhile. When
 * the interval turns ready, the recorded layer comes back and every FlashSprite flashes once.
 */
using System.Collections.Generic;
using UnityEngine;

public class FadeInEnemy : MonoBehaviour, IRecyclable {

	public Interval Length;

	public Stun Stun;
	public SpriteRenderer[] SpriteRenderers;
	public FlashSprite[] FlashSprites;

	Dictionary<SpriteRenderer, Color> colors = new Dictionary<SpriteRenderer, Color>();

	int baseLayer;

	void Awake() {

		baseLayer = gameObject.layer;

		foreach ( var sprite in SpriteRenderers ) {
			// Keyed by renderer, so a renderer listed twice in SpriteRenderers makes Add throw.
			colors.Add( sprite, sprite.color );
		}

	}

	bool wasReady = false;

	public void Despawn() {

		gameObject.layer = LayerMask.NameToLayer( "Fade In" );

	}

	public void Respawn() {

		Length.Reset();
		wasReady = false;

		gameObject.layer = LayerMask.NameToLayer( "Fade In" );

		foreach ( var sprite in SpriteRenderers ) {
			sprite.color = Color.black;
		}

	}

	void Update() {

		// The layer restore and flash run once per ready transition; Respawn clears wasReady, so
		// each spawn gets them.
		if ( Length.Ready && !wasReady ) {

			gameObject.layer = baseLayer;

			foreach ( var flash in FlashSprites ) {
				flash.DoFlash();
			}

			wasReady = true;

		} else if ( Length.Ready ) {

			wasReady = true;

		} else {

			foreach ( var sprite in SpriteRenderers ) {
				// At Fraction 0.5 each sprite sits halfway between black and its recorded color.
				sprite.color = Color.Lerp( Color.black, colors[sprite], Length.Fraction );
			}

		}

	}

}
