/*
 * Runs an in-level tutorial that takes over from the spawn interpreter when the interpreter issues
 * a TUTORIAL command. Tutorial steps through moving, jumping, dashing, shooting and using the
 * ultimate, waiting on orb pickups, damage, currency and enemy waves before resuming the
 * interpreter. Messages are typed out one character per fixed step by FixedUpdate from the message
 * field that Message sets. If the player dies, the tutorial coroutine is stopped and the
 * interpreter resumes.
 */
using Chronos;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class CampaignTutorialLevel : MonoBehaviour {

    public Animator Animator;
    public LevelSpawnInterpreter Interpreter;
    public Timeline Timeline;
    public Transform SpawnEffect;
    public Transform TutorialOrbPickupEffect;
    public BasePickup TutorialOrb;
    public TextMeshProUGUI Text;
    public CanvasGroup TextGroup;
    public Transform MoveOrbLocation;
    public Transform MoveOrbLocation2;
    public Transform JumpOrbLocation;
    public Animator UltimateIndicator;
    public ContinuousBeamController Beam;

    /// <summary>
    /// Handle to the running Tutorial coroutine so a player death can stop it.
    /// </summary>
    private Coroutine sequence;

    private bool firstMessageShown;

    private BasePickup currentOrb;

    private string message = "";

    private void Start () {
        Beam.StartBeam();
        // The interpreter is paused for the tutorial's length and resumed at its end or on player
        // death.
        Interpreter.OnCommand += (c) => {
            if (c[0] == "TUTORIAL") {
                Interpreter.Pause();
                sequence = StartCoroutine(Tutorial());
            }
        };
        WaitForPlayer.Wait((p) => {
            p.Health.Death += () => {
                Interpreter.Resume();
                if (sequence != null) {
                    StopCoroutine(sequence);
                }
                TextGroup.alpha = 0;
            };
        });
    }

    /// <summary>
    /// The dash step loops while this is true; it is cleared by DashSequenceCleared, which does
    /// nothing after damage.
    /// </summary>
    private bool dashSequence;
    private bool tookDamage;
	
	private void FixedUpdate () {
        // Text.text always ends with this transparent tail, so the revealed length is
        // Text.text.Length minus its length. After Message empties the text that difference is
        // negative, and Mathf.Max starts the reveal at one character; each step then adds one.
        string invisibleTail = " <color=#00000000>x</color>";
        if (Text.text.Length - invisibleTail.Length < message.Length) {
            string text = message.Substring(0, Mathf.Max(1, Text.text.Length - invisibleTail.Length + 1));
            // When the reveal reaches a rich-text '<', it is extended up to the closing '>' so a
            // tag is never shown half-written.
            if (text.EndsWith("<")) {
                while (!text.EndsWith(">") && text.Length < message.Length) {
                    text = message.Substring(0, text.Length + 1);
                }
            }
            Text.text = text + invisibleTail;
        }
	}

    private void Message(string text) {
        Text.text = "";
        message = text;
        // Only the first message fades the text group in over 0.5 seconds; later ones reuse the
        // visible group.
        if (!firstMessageShown) {
            StartCoroutine(CoroutineUtils.FrameIterator(0.5f, delegate (float t, float a) {
                TextGroup.alpha = a;
                return true;
            }, Timeline));
        }
        firstMessageShown = true;
    }

    private void LocalizedMessage(string key) {
        Message(Game.Instance.LocalizationManager.GetString(key));
    }

    private IEnumerator SpawnOrb(Vector3 position) {
        Instantiate(SpawnEffect, position, SpawnEffect.rotation);
        yield return Timeline.WaitForSeconds(1);
        currentOrb = Instantiate(TutorialOrb, position, TutorialOrb.transform.rotation);
    }

    /// <summary>
    /// Polls each fixed step until the orb spawned by SpawnOrb is picked up; SpawnOrb must have
    /// completed first so currentOrb is set.
    /// </summary>
    private IEnumerator WaitForOrbPickup() {
        while (!currentOrb.HasBeenPickedUp) {
            yield return new WaitForFixedUpdate();
        }
        Instantiate(TutorialOrbPickupEffect, Player.Instance.Center, TutorialOrbPickupEffect.rotation);
    }

    private IEnumerator Tutorial() {
        LocalizedMessage("tutorial_welcome");
        yield return Timeline.WaitForSeconds(5);

        LocalizedMessage("tutorial_move");
        yield return SpawnOrb(MoveOrbLocation.position);
        yield return WaitForOrbPickup();

        yield return SpawnOrb(MoveOrbLocation2.position);
        yield return WaitForOrbPickup();

        LocalizedMessage("tutorial_jump");
        yield return SpawnOrb(JumpOrbLocation.position);
        yield return WaitForOrbPickup();

        dashSequence = true;
        Player.Instance.Health.Hurt += () => tookDamage = true;
        // Each attempt waits 2 s, plays the dash cue and starts the beam. Taking damage stops the
        // beam, heals 1, clears tookDamage and restarts the attempt.
        while (dashSequence) {
            yield return Timeline.WaitForSeconds(2);
            LocalizedMessage("tutorial_dash");
            Animator.Rebind();
            Animator.SetTrigger("Dash");
            Beam.StartBeam();
            while (dashSequence) {
                yield return new WaitForFixedUpdate();
                if (tookDamage) {
                    Beam.StopBeam();
                    LocalizedMessage("tutorial_dash_failed");
                    yield return Timeline.WaitForSeconds(0.5f);
                    Player.Instance.Health.DoHeal(1);
                    yield return Timeline.WaitForSeconds(2);
                    tookDamage = false;
                    break;
                }
            }
        }
        Beam.StopBeam();
        LocalizedMessage("tutorial_dash_success");

        yield return Timeline.WaitForSeconds(2);

        LocalizedMessage("tutorial_shoot");
        // Five rounds of one SB enemy, each round waiting until all enemies are dead.
        for (int i = 0; i < 5; i++) {
            yield return Interpreter.SpawnRandom("SB", 1);
            yield return Interpreter.WaitForAllEnemiesDead();
        }
        LocalizedMessage("tutorial_stop_shooting");
        // Keeps spawning single SB enemies until the player holds at least 30 currency.
        while (Player.Instance.Currency.Amount < 30) {
            yield return Interpreter.SpawnRandom("SB", 1);
            yield return Interpreter.WaitForAllEnemiesDead();
        }

        UltimateIndicator.SetBool("Visible", true);
        LocalizedMessage("tutorial_charge_ultimate");
        while (!Player.Instance.UltimateAction.Ultimate.CanUse) {
            yield return Interpreter.SpawnRandom("SB", 2);
            yield return Interpreter.WaitForAllEnemiesDead();
        }
        LocalizedMessage("tutorial_fire_ultimate");
        bool firedUltimate = false;
        Player.Instance.UltimateAction.Ultimate.Used.AddListener(() => firedUltimate = true);
        // Spawns waves of five BB enemies until the ultimate's Used event fires.
        while (!firedUltimate) {
            yield return Interpreter.SpawnRandom("BB", 5);
            yield return Interpreter.WaitForAllEnemiesDead();
        }
        UltimateIndicator.SetBool("Visible", false);

        yield return Timeline.WaitForSeconds(2);

        LocalizedMessage("tutorial_congrats");

        yield return Timeline.WaitForSeconds(2);

        // Fades the text out over 1 second before handing control back to the interpreter.
        yield return CoroutineUtils.FrameIterator(1, delegate (float t, float a) {
            TextGroup.alpha = 1 - a;
            return true;
        }, Timeline);

        Interpreter.Resume();
        yield return true;
    }

    private void DashSequenceCleared() {
        if (tookDamage) {
            return;
        }
        dashSequence = false;
        Beam.StopBeam();
    }
}
