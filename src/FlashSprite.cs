using UnityEngine;

/// <summary>
/// After DoFlash, tints the sprite's emission by the Intensity curve over the Interval and stops
/// when it is ready; Respawn clears the flash state.
/// </summary>
public class FlashSprite : MonoBehaviour, IRecyclable
{
	public SpriteRenderer SpriteRenderer;
	public AnimationCurve Intensity;
	public Color Color = Color.white;
	public Color OutlineColor = Color.black;

	public Interval Interval;

	Material material;
	bool active;

	void Start()
	{
		Interval.MakeReady();
	}

	void FixedUpdate()
	{
		if (!active)
			return;

        SpriteRenderer.material.SetColor("_Outline", OutlineColor);

		if (Interval.Ready)
			return;

		if (material == null)
		{
			// Copies the shared material on first use, so emission changes affect only this
			// renderer.
			SpriteRenderer.material = material = new Material(SpriteRenderer.material);
		}

		// Samples Intensity at the Interval's fraction, so the curve maps 0 to 1 across one flash.
		SpriteRenderer.material.SetColor("_Emission", Color * Intensity.Evaluate(Interval.Fraction));

		if (Interval.Ready)
		{
			active = false;
		}
	}

	public void DoFlash()
	{
		active = true;
		Interval.Reset();
	}

	public void Respawn()
	{
		active = false;
		Interval.MakeReady();
		if (SpriteRenderer != null)
		{
			SpriteRenderer.material.SetColor("_Emission", Color.black);
			SpriteRenderer.material.SetColor("_Outline", Color.black);
		}
	}

	public void Despawn()
	{
		active = false;
	}
}
