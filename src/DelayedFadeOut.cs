/*
 * After a reset on Respawn, waits FadeStart timeline seconds and then lowers alpha linearly until
 * FadeEnd, firing the start and end events once as time crosses each mark.
 */
using UnityEngine;
using UnityEngine.Events;

public class DelayedFadeOut : MonoBehaviour, IRecyclable
{
	public SpriteRenderer SpriteRenderer;
	public Chronos.Timeline Timeline;
	public float FadeStart = 0.3f;
	public float FadeEnd = 0.5f;
	public UnityEvent UEStartFade;
	public UnityEvent UEEndFade;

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
		SpriteRenderer.color = color;
		time = 0;

		fadeLength = FadeEnd - FadeStart;
	}

	void Update()
	{
		var oldTime = time;
		time += Timeline.deltaTime;
		
		if (time >= FadeStart)
		{
			if (oldTime < FadeStart)
				UEStartFade.Invoke();

			if (oldTime < FadeEnd && time >= FadeEnd)
				UEEndFade.Invoke();

			// With FadeStart 0.3 and FadeEnd 0.5, time 0.4 gives half the stored alpha.
			SpriteRenderer.color = new Color(color.r, color.g, color.b, color.a * (1 - (time - FadeStart) / fadeLength));
		}
	}
}
