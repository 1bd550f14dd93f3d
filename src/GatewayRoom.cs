/*
 * Runs the gateway hub scene in place of the base level flow. Each altar reads a state from its
 * level's save data: 0 not cleared, 1 cleared with its gem not yet shown, 2 gem shown. If some
 * altar is locked and none is waiting, the player can only walk to the exit. Otherwise entering
 * Trigger freezes the player and pulls it toward a point above the origin. A gem transfer then
 * plays for each waiting altar, and once all altars are unlocked the portal opens, Inferno 1
 * becomes the current level and the map loads.
 */
using System.Collections;
using System.Linq;
using InControl;
using UnityEngine;

public class GatewayRoom : CampaignLevel
{
	public TriggerArea Trigger;
	public TriggerArea ExitTrigger;
	public GatewayAltar[] Altars;
	public AnimationCurve GemTransferCurve;
	public Transform GemTransfer;
	public Animator GemTransferAnimator;
	public Animator PortalAnimator;
	[Header("Sounds")]
	public AudioClip ChargeGem;
	public AudioClip GemEnter;
	public AudioClip AltarSpawn;

	int GetAltarState(string scene)
	{
		// ShownGemSpawn is checked first, so a level that is both cleared and shown reads as 2,
		// not 1.
		LevelSaveData levelData = save.GetOrCreateSaveData(scene);
		if (levelData.ShownGemSpawn)
		{
			return 2;
		}
		if (levelData.Cleared)
		{
			return 1;
		}
		return 0;
	}

	public override IEnumerator Run()
	{
		// Stays true when Altars is empty, since the loop never runs.
		bool allUnlocked = true;
		int[] altarStates = new int[Altars.Length];
		for (int i = 0; i < altarStates.Length; i++)
		{
			altarStates[i] = GetAltarState(Altars[i].Scene);
			if (altarStates[i] == 0)
			{
				allUnlocked = false;
			}
			if (altarStates[i] == 2)
			{
				// Altars whose gem was already shown replay their Spawn trigger at once.
				Altars[i].Set(true);
			}
		}
		bool showPortalUnlockAnimation = allUnlocked;
		// Once Inferno 1 has reached state 2 the portal opens immediately and the unlock sequence
		// is skipped.
		if (GetAltarState("Inferno 1") == 2)
		{
			showPortalUnlockAnimation = false;
			PortalAnimator.SetTrigger("Open");
		}
		Game.Instance.GameCamera.GetComponent<CameraFollow>().SetTargetPosition(PlayerSpawnPosition);
		Game.Instance.GameClock.paused = false;
		if (Music != null)
		{
			MusicManager.CrossFade(Music);
		}
		CameraFade.BlackOut();
		CameraFade.FadeIn();
		Player player = Instantiate(PlayerPrefab, PlayerSpawnPosition, Quaternion.identity, transform);
		Game.Instance.GameCamera.GetComponent<CameraFollow>().Follow = player.transform;
		bool requireSave = false;
		// The first visit marks the Gateway itself cleared and flags a save.
		var saveData = save.GetOrCreateSaveData("Gateway");
		if (!saveData.Cleared)
		{
			saveData.Cleared = true;
			requireSave = true;
		}
		// With nothing to transfer and an altar still locked, the room only waits for the exit and
		// leaves for the map.
		if (!allUnlocked && !altarStates.Any(d => d == 1))
		{
			while (!ExitTrigger.Triggered)
			{
				yield return new WaitForEndOfFrame();
			}
			Game.Instance.FadeThenLoadScene("Map");
			yield break;
		}
		while (!Trigger.Triggered)
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForFixedUpdate();
		// Input and physics are switched off so the code below can move the player directly; both
		// are restored after the sequence.
		InputManager.Enabled = false;
		player.Rigidbody2D.simulated = false;
		player.Rigidbody2D.Sleep();
		player.DashAction.Cancel();
		player.FlashSprite.OutlineColor = Color.white;
		player.FlashSprite.Color = Color.white;
		yield return new WaitForFixedUpdate();
		
		float smooth = Game.Instance.CameraFollow.VerticalSmooth;
		Game.Instance.CameraFollow.VerticalSmooth = 1f;
		Game.Instance.CameraFollow.Follow = transform;
		Vector3 destination = Vector3.up * 1f;
		SoundManager.PlayAtPosition(player.transform.position, ChargeGem, 1f);
		// Each step covers fixedDeltaTime × 3 of the remaining distance to world point (0,1,0),
		// e.g. 6% at a 0.02 step, and stops within 0.2; shake scales with the distance moved.
		while (Vector3.Distance(player.transform.position, destination) > 0.2f)
		{
			Vector3 position = player.transform.position;
			player.transform.position = Vector3.Lerp(player.transform.position, destination, Timeline.fixedDeltaTime * 3f);
			CameraShake.Shake((position - player.transform.position).magnitude * 50f);
			yield return new WaitForFixedUpdate();
		}
		for (int i = 0; i < altarStates.Length; i++)
		{
			// Only state-1 altars play the transfer: a one-second charge ramps the color fade up
			// to 0.25, then the gem flies from the player to the altar over 1.25 seconds.
			if (altarStates[i] == 1)
			{
				SoundManager.PlayAtPosition(player.transform.position, ChargeGem, 1f);
				float time = 0;
				while (time < 1f)
				{
					yield return new WaitForFixedUpdate();
					time += Timeline.fixedDeltaTime;
					CameraShake.Shake(time * 10f);
					player.FlashSprite.DoFlash();
					Game.Instance.ColorReduction.Fade = time * 0.25f;
				}
				time = 0f;
				float duration = 1.25f;
				bool hasStartedAnimation = false;
				GemTransfer.GetComponent<SpriteRenderer>().sprite = Altars[i].Gem.sprite;
				GemTransferAnimator.Rebind();
				player.FlashSprite.DoFlash();
				CameraShake.Shake(35f);
				SoundManager.PlayAtPosition(player.transform.position, GemEnter, 1f);
				while (time < duration)
				{
					yield return new WaitForFixedUpdate();
					time += Timeline.fixedDeltaTime;
					Vector3 newPosition = Vector3.Lerp(player.transform.position, Altars[i].Gem.transform.position, time / duration);
					// The altar's Spawn fires once, when under 0.4 seconds of the flight remain,
					// about 0.85 seconds in.
					if (duration - time < 0.4f && !hasStartedAnimation)
					{
						Altars[i].Set(true);
						hasStartedAnimation = true;
					}
					// Decays the fade by 15% per fixed step during the flight; it is zeroed when
					// the gem arrives.
					Game.Instance.ColorReduction.Fade *= 0.85f;
					// The curve lifts the gem up to 4 units above the straight path, giving it an
					// arc.
					GemTransfer.position = newPosition + Vector3.up * GemTransferCurve.Evaluate(time / duration) * 4f;
					GemTransfer.gameObject.SetActive(true);
				}
				SoundManager.PlayAtPosition(Altars[i].transform.position, AltarSpawn, 1f);
				Game.Instance.ColorReduction.Fade = 0f;
				// Recorded so this altar reads as state 2 on later visits.
				save.GetOrCreateSaveData(Altars[i].Scene).ShownGemSpawn = true;
				requireSave = true;
				yield return Timeline.WaitForSeconds(1f);
				GemTransfer.gameObject.SetActive(false);
			}
		}
		// True when every altar is unlocked and Inferno 1 had not reached state 2.
		if (showPortalUnlockAnimation)
		{
			SoundManager.PlayAtPosition(player.transform.position, ChargeGem, 1f);
			PortalAnimator.SetTrigger("Open");
			save.GetOrCreateSaveData("Inferno 1").Available = true;
			save.GetOrCreateSaveData("Inferno 1").Presented = true;
			save.GetOrCreateSaveData(">Gateway").Available = true;
			save.GetOrCreateSaveData(">Gateway").Cleared = true;
			requireSave = true;
		}
		// One save covers every change flagged above.
		if (requireSave)
		{
			save.Save();
		}
		if (allUnlocked)
		{
			SoundManager.PlayAtPosition(player.transform.position, ChargeGem, 1f);
			float time = 0;
			while (time < 1.5f)
			{
				yield return new WaitForFixedUpdate();
				time += Timeline.fixedDeltaTime;
				CameraShake.Shake(time * 10f);
				// The fade reaches 1.5 × 0.125 = 0.1875 by the end of the charge.
				Game.Instance.ColorReduction.Fade = time * 0.125f;
			}
			save.CurrentLevel = "Inferno 1";
			SoundManager.PlayAtPosition(player.transform.position, AltarSpawn, 1f);
			Player.Instance.AnimatorEffects.SetTrigger("Exit");
			yield return Timeline.WaitForSeconds(1f);
			Game.Instance.FadeThenLoadScene("Map");
		}
		// Restores the camera smoothing and follow target saved before the sequence, then physics
		// and input.
		Game.Instance.CameraFollow.VerticalSmooth = smooth;
		Game.Instance.CameraFollow.Follow = player.transform;
		player.Rigidbody2D.velocity = Vector3.zero;
		player.Rigidbody2D.simulated = true;
		InputManager.Enabled = true;
		while (!ExitTrigger.Triggered)
		{
			yield return new WaitForEndOfFrame();
		}
		Game.Instance.FadeThenLoadScene("Map");
	}
}
