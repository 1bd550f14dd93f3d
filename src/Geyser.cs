/*
 * A coroutine waits a random time, picks a random height, triggers the Erupt animation and pushes
 * the lava at set intervals. FixedUpdate keeps the column on the lava surface and sizes its line,
 * damage box and top to Phase times Height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Geyser : MonoBehaviour
{
	public Chronos.Timeline Timeline;
	public Animator Animator;
	public LineRenderer LineRenderer;
	public Transform Top;
	public Transform Platform;
	public Lava Lava;
	public BoxCollider2D DamageBox;

	/// <summary>
	/// The drawn column height is Phase times Height.
	/// </summary>
	[Range(0, 1)]
	public float Phase = 0.5f;
	public float Height = 8;
	public float PositionSmooth = 5;
	public AnimationCurve LavaForceToFace;
	public float TextureOffsetSpeed = 10;

	[Header("Sequence")]
	public float HeightMin = 3;
	public float HeightMax = 16;
	public float DurationMin = 4f;
	public float DurationMax = 8f;
	public float OnDuration = 6f;
	public float LavaForce = 2;
	public float PlatformLavaForce = 2;
	public float LavaForceInterval = 0.25f;

	float platformForceTimer;

	IEnumerator Sequence()
	{
		while (true)
		{
			// The idle wait is drawn from DurationMin to DurationMax timeline seconds.
			yield return Timeline.WaitForSeconds(UnityEngine.Random.Range(DurationMin, DurationMax));

			Height = UnityEngine.Random.Range(HeightMin, HeightMax);
			Animator.SetTrigger("Erupt");

			var startTime = Timeline.time;
			// For OnDuration seconds, pushes the lava at this x once per LavaForceInterval, scaled
			// by LavaForceToFace at the current Phase; 6 / 0.25 gives about 24 pushes.
			while (Timeline.time - startTime < OnDuration)
			{
				Lava.AddForceAtX(transform.position.x, LavaForce * LavaForceToFace.Evaluate(Phase));
				yield return Timeline.WaitForSeconds(LavaForceInterval);
			}
		}
	}

	void Start()
	{
		// The copied material keeps the texture scroll local to this geyser.
		LineRenderer.material = new Material(LineRenderer.material);

		var level2 = GetComponentInParent<Level2>();
		if (level2 != null)
		{
			Lava = level2.Lava;
		}

		StartCoroutine(Sequence());
	}

	void FixedUpdate()
	{
		var height = Phase * Height;

		// Eases toward the lava's surface level here, at a rate set by PositionSmooth.
		transform.position = Vector3.Lerp(transform.position, Lava.GetSurfaceLevel(transform.position), Timeline.fixedDeltaTime * PositionSmooth);
		DamageBox.transform.localPosition = Vector3.up * height / 2;
		DamageBox.size = new Vector2(1, height * 0.7f);

		for (int i = 0; i < LineRenderer.positionCount; i++)
		{
			LineRenderer.SetPosition(i, Vector3.up * (float)i / (float)(LineRenderer.positionCount - 1) * height);
		}

		LineRenderer.material.SetTextureOffset("_MainTex", Vector3.right * Timeline.time * TextureOffsetSpeed);

		Top.localPosition = Vector3.up * height;

		platformForceTimer += Timeline.fixedDeltaTime;

		if (Platform != null)
		{
			// Presses the lava down in proportion to how far Top sits above the platform, plus one
			// unit.
			var platformHeightDiff = Top.position.y - Platform.transform.position.y + 1;
			Lava.AddForceAtX(transform.position.x, -PlatformLavaForce * platformHeightDiff * Timeline.fixedDeltaTime);
			platformForceTimer = -UnityEngine.Random.value * LavaForceInterval * 0.5f;
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawRay(transform.position, Vector3.up * Phase * Height);
	}
}
