/*
 * Multiplies several sprites' alphas by one shared Alpha, also in the editor; each base alpha is
 * recorded on first sight, as 1 when InitializeToOne is set.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MultispriteFader : MonoBehaviour {

	public SpriteRenderer[] SpriteRenderers;
	Dictionary<SpriteRenderer, float> baseAlphas = new Dictionary<SpriteRenderer, float> ();

	[Range(0, 1)]
	public float Alpha = 1;

	void Start () {

	}

	public bool InitializeToOne = true;

	void Update () {

		foreach (var sprite in SpriteRenderers) {

			var color = sprite.color;

			if (!baseAlphas.ContainsKey (sprite)) {
				baseAlphas.Add (sprite, InitializeToOne ? 1 : sprite.color.a);
			}

			color.a = baseAlphas [sprite] * Alpha;
			sprite.color = color;

		}

	}

}
