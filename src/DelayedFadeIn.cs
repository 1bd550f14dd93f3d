using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Pooled fade-in: the sprite is transparent until FadeStart, then alpha ramps to the stored
/// colour's alpha by FadeEnd.
/// </summary>
public class DelayedFadeIn : MonoBehaviour, IRecyclable
{
	public float FadeStart;
	public float FadeEnd = 0.25f;
	public SpriteRenderer SpriteRenderer;
	public UnityEvent UEStartFade;
	public UnityEvent UEEndFade;
	public Chronos.Timeline Timeline;

	Color color = Color.white;
	float fadeLength = 1;
	float time;

	void Awake()
	{
		color = SpriteRenderer.color;
	}

	public void Despawn()
	{
		
	}

	public void Respawn()
	{
		SpriteRenderer.color = Color.clear;
		time = 0;

		// Fade length; FadeStart equal to FadeEnd makes it zero, and the colour is then set at once.
		fadeLength = FadeEnd - FadeStart;
	}

	void Update()
	{
		var oldTime = time;
		time += Timeline.deltaTime;

		
		if(time >= FadeStart)
		{
			if (oldTime < FadeStart)
				UEStartFade.Invoke();

			if (oldTime < FadeEnd && time >= FadeEnd)
			{
				UEEndFade.Invoke();
				SpriteRenderer.color = color;
			}
			// Ramps only before FadeEnd, so the stored colour set at the end stays.
			else if (time < FadeEnd)
				SpriteRenderer.color = new Color(color.r, color.g, color.b, color.a * ((time - FadeStart) / fadeLength));
		}
	}
}
