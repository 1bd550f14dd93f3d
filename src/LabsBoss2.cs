/*
 * Runs a three-phase boss in which each phase repeatedly picks a random attack coroutine from its
 * list. Attacks poll the shared nextPhase flag and the player reference so they can stop early.
 * The Health.Hurt handler sets nextPhase below two-thirds health in phase 1 and below one-third in
 * phase 2, and it starts Death when health runs out. Between phases the boss falls 15 units
 * through exploding floor pieces, and FallTransition clears nextPhase when that fall ends.
 * Teleport durations scale with teleportSpeed, which later phases shorten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LabsBoss2 : Boss
{
    [Header("Components")]
    public Health Health;
    public HitArea HitArea;
    public BossHealthBar HealthBar;
    public Animator Animator;
    public Transform Rotation;
    public SpriteRenderer Head;
    public ParticleSystem Smoke;
    public ContinuousBeam Shooter1Beam, Shooter2Beam, Shooter3Beam, Shooter4Beam;
    public ProjectileRing ProjectileRing;
    public GemSpawner GemSpawner;
    public BossGem BossGem;

    [Header("Sin Phase")]
    public float SinSpeed = 3;
    public float SinPhaseDuration = 3;
    public float SinRotationMultiplier = 3;
    public float SinRotationSpeed = 3;

    [Header("Snipe Phase")]
    public float SnipeTrackDuration = 1;

    public Transform Shooter1Graphic;
    public Transform Shooter2Graphic;
    public Transform Shooter3Graphic;
    public Transform Shooter4Graphic;
    public AnimationCurve ShooterRecoilCurve;

    [Header("Explosions")]
    public PoolObject BossExplosion;
    public Transform[] Phase1Floor;
    public Transform[] Phase2Floor;
    public Transform[] BossParts;

    public Sprite HeadPhase2, HeadPhase3;
    [Header("Audio")]
    public AudioClip TransitionMusic;
    public AudioClip BossMusic;

    public AudioClip TeleportStartClip;
    public AudioClip TeleportEndClip;
    public AudioClip RingShootClip;
    public AudioClip SnipeClip;
    public AudioClip LaserClip;

    /// <summary>
    /// Anchor that attack positions are offset from. Each phase transition moves it down 15 units,
    /// so later phases are fought lower in the level.
    /// </summary>
    Vector3 center = Vector3.zero;
    XRandom random;
    /// <summary>
    /// Stays 0 until the phase 1 intro ends, so hits during the entrance never set nextPhase.
    /// </summary>
    int phase = 0;
    /// <summary>
    /// Raised by the Hurt handler and polled by attacks and phase loops. It is cleared only at the
    /// end of FallTransition.
    /// </summary>
    bool nextPhase;
    /// <summary>
    /// Multiplier for teleport timing: the 0.9 default makes a full teleport last 1.35 seconds, and
    /// 0.75 makes it 1.125.
    /// </summary>
    float teleportSpeed = 0.9f;

    public override void Start()
    {
        base.Start();

        Shooter1Beam.Preview.enabled = false;
        // Starts 12 units up so that Phase1's FallTransition brings it down from there.
        transform.position = Vector3.up * 12;
        Health.Hurt += () =>
        {
            if (phase == 1 && Health.Value < Health.Max * 0.66f) nextPhase = true;
            if (phase == 2 && Health.Value < Health.Max * 0.33f) nextPhase = true;
            // StopAllCoroutines ends the running phase and attack before Death starts, so no
            // attack loop keeps driving the beams.
            if (!Health.IsAlive) { StopAllCoroutines(); StartCoroutine(Death()); }
        };
    }

    /// <summary>
    /// Vanishes for 1 × teleportSpeed, moves to the target, then waits 0.5 × teleportSpeed for the
    /// arrival animation. Callers yield on it, so their next step starts only after the boss has
    /// reappeared.
    /// </summary>
    IEnumerator Teleport(Vector3 position)
    {
        Shooter1Beam.Preview.enabled = false;
        SoundManager.PlayAtPosition(transform.position, TeleportStartClip);
        Animator.SetTrigger("Teleport Start");
        yield return Timeline.WaitForSeconds(1 * teleportSpeed);
        transform.position = position;
        SoundManager.PlayAtPosition(transform.position, TeleportEndClip);
        Animator.SetTrigger("Teleport End");
        yield return Timeline.WaitForSeconds(0.5f * teleportSpeed);
    }

    IEnumerator Snipe(int count = 3)
    {
        for (int i = 0; i < count; i++)
        {
            if (nextPhase || player == null) break;
            // Appears on the side mirrored from the player's x position, at a random height,
            // relative to center.
            yield return Teleport(new Vector3(-player.transform.position.x, random.Range(-1, 1) * 3, 0) + center);
            yield return Timeline.WaitForSeconds(0.15f);

            float timer = 0;
            Animator.SetTrigger("Snipe Track");
            Shooter1Beam.Preview.enabled = true;
            while (timer < SnipeTrackDuration)
            {
                if (nextPhase || player == null) break;
                yield return new WaitForFixedUpdate();
                timer += Timeline.fixedDeltaTime;

                // Leads the target by the distance the player would cover in eight physics steps
                // at its current velocity. The resulting rotation is then turned -90 degrees about
                // Z.
                Vector3 direction = player.Center + (Vector3)player.Rigidbody2D.velocity * Timeline.fixedDeltaTime * 8 - transform.position;
                // A lerp factor of fixedDeltaTime × 12 closes about a quarter of the remaining
                // angle per 0.02 s step, so sudden sideways moves leave the aim lagging.
                this.Rotation.rotation = Quaternion.Lerp(
                    this.Rotation.rotation,
                    MathUtil.Rotation2DFromDirection(direction.normalized) * Quaternion.Euler(0, 0, -90), Timeline.fixedDeltaTime * 12);
            }

            // Three off/on flickers of 0.05 s each, about 0.15 s in all, warn just before the
            // shot.
            for (int j = 0; j < 3; j++)
            {
                if (nextPhase || player == null) break;
                Shooter1Beam.Preview.enabled = false;
                yield return Timeline.WaitForSeconds(0.025f);
                Shooter1Beam.Preview.enabled = true;
                yield return Timeline.WaitForSeconds(0.025f);
            }

            Shooter1Beam.Preview.enabled = false;
            // This loop runs once: the beam stays on for 0.25 s, then rests for 0.25 s.
            for (int j = 0; j < 1; j++)
            {
                if (nextPhase || player == null) break;
                Animator.SetTrigger("Snipe Shoot");
                Shooter1Beam.EnableBeam = true;
                SoundManager.PlayAtPosition(transform.position, SnipeClip, 1);
                yield return Timeline.WaitForSeconds(0.25f);
                Shooter1Beam.EnableBeam = false;
                yield return Timeline.WaitForSeconds(0.25f);
            }

            if (nextPhase || player == null) break;
        }
    }

    IEnumerator SinPhase(bool s1 = true, bool s2 = true, bool s3 = true, bool s4 = true)
    {
        if (Vector3.Distance(transform.position, center) > 1) yield return Teleport(center);

        Rotation.rotation = Quaternion.identity;
        float timer = Timeline.time;
        float timeEnd = timer + SinPhaseDuration;
        float scale = 0;
        // Picks a random spin direction of -1 or 1.
        float rotation = (random.Float() < 0.5f ? -1 : 1);

        if (Vector3.Distance(transform.position, center) > 1) yield return Timeline.WaitForSeconds(1);
        Shooter1Beam.EnableBeam = s1;
        Shooter2Beam.EnableBeam = s2;
        Shooter3Beam.EnableBeam = s3;
        Shooter4Beam.EnableBeam = s4;

        while (timer < timeEnd && Health.IsAlive)
        {
            if (nextPhase || player == null) break;
            yield return new WaitForFixedUpdate();
            timer += Timeline.fixedDeltaTime;
            // The amplitude grows by 0.25 per second, so the path starts at center and reaches
            // full size after 4 seconds.
            scale = Mathf.Min(1, scale + Timeline.fixedDeltaTime * 0.25f);
            // Spins at SinRotationMultiplier degrees per second in the chosen direction, for
            // example 3 degrees per second.
            Rotation.Rotate(Vector3.forward * rotation * Timeline.fixedDeltaTime * SinRotationMultiplier);

            // Traces a looping curve: x swings ±7 and y ±4 around center, with y running 1.3 times
            // as fast. Because timer starts from Timeline.time, the curve's starting phase depends
            // on when the attack begins.
            transform.position = new Vector3(
                Mathf.Cos(timer * SinSpeed) * 7 * scale,
                Mathf.Sin(timer * SinSpeed * 1.3f) * 4 * scale, 0) + center;
        }

        // The beams are switched off on every exit from the loop, including an early break.
        Shooter1Beam.EnableBeam = false;
        Shooter2Beam.EnableBeam = false;
        Shooter3Beam.EnableBeam = false;
        Shooter4Beam.EnableBeam = false;
    }

    IEnumerator CrossSwipe()
    {
        float direction = random.Float() < 0.5f ? -1 : 1;
        // Starts at x = -7 × direction and sweeps to +7 × direction over 4 seconds.
        yield return Teleport(Vector3.left * direction * 7 + center);
        this.Rotation.rotation = Quaternion.identity;
        yield return Timeline.WaitForSeconds(1);

        Shooter1Beam.EnableBeam = true;
        Shooter2Beam.EnableBeam = true;
        Shooter3Beam.EnableBeam = true;
        Shooter4Beam.EnableBeam = true;

        float timer = 0;
        float duration = 4;
        while (timer < duration)
        {
            if (nextPhase || player == null) break;
            yield return new WaitForFixedUpdate();
            timer += Timeline.fixedDeltaTime;

            float t = timer / duration;

            transform.position = Vector3.Lerp(Vector3.left * direction * 7, Vector3.right * direction * 7, t) + center;

            // Rotation changes only while crossing the middle. For example, with direction 1, nt
            // runs from 0 to 1 as x goes from -1 to 1, turning the beams from 0 to -90 degrees.
            if (transform.position.x > -1 && transform.position.x < 1)
            {
                float nt = direction * transform.position.x * 0.5f + 0.5f;
                this.Rotation.rotation = Quaternion.Euler(0, 0, nt * -90 * direction);
            }
        }

        Shooter1Beam.EnableBeam = false;
        Shooter2Beam.EnableBeam = false;
        Shooter3Beam.EnableBeam = false;
        Shooter4Beam.EnableBeam = false;
    }
    void PlayPingRingSound()
    {
        SoundManager.PlayAtPosition(transform.position, RingShootClip);
    }
    IEnumerator PingRing(int count = 3)
    {
        for (int i = 0; i < count; i++)
        {
            if (nextPhase || player == null) break;
            // Both Invokes run on Unity's clock rather than the Timeline, 1.45 × teleportSpeed
            // after this call. Teleport moves the boss at 1 × teleportSpeed, so while both clocks
            // agree, the ring fires from the new spot 0.45 × teleportSpeed after arrival.
            ProjectileRing.Invoke("Shoot", 1.45f * teleportSpeed);
            Invoke("PlayPingRingSound", 1.45f * teleportSpeed);

            yield return Teleport(new Vector3(random.Range(-2, 2) * 3, random.Range(-1, 2) * 2 + 1, 0) + center);

        }
    }

    IEnumerator Idle(float duration = 2)
    {
        yield return Timeline.WaitForSeconds(duration);
    }

    void StartMusic()
    {
        MusicManager.CrossFade(BossMusic, true);
    }

    IEnumerator Phase1()
    {
        MusicManager.CrossFade(TransitionMusic, false);
        yield return FallTransition(Head.sprite, transform.position, center + Vector3.up * 2, 8);
        // Scheduled on Unity's clock so that the boss music starts during the following teleport.
        Invoke("StartMusic", 0.95f);
        yield return Teleport(center);
        HealthBar.Visible = true;

        // Set only after the intro, so damage taken earlier cannot set nextPhase.
        phase = 1;
        random = new XRandom(24);

        var actions = new List<System.Func<IEnumerator>>
        {
            () => PingRing(3),
            () => SinPhase(true, false, true, false),
            () => Snipe(3),
            () => CrossSwipe(),
        };

        System.Func<IEnumerator> lastAction = null;

        while (Health.IsAlive)
        {
            // lastAction is kept so the next pick can be filtered against the previous attack
            // through the predicate.
            var action = random.Item(actions, exclusionPredicate: d => d != lastAction);
            lastAction = action;
            yield return action();
            // The attack has already broken out on nextPhase, so Idle is skipped and the
            // transition starts at once.
            if (nextPhase) break;
            yield return Idle(1);
        }

        yield return (Teleport(center));

        // Smoke emission is switched on from the first transition onward.
        var smokeModule = Smoke.emission;
        smokeModule.enabled = true;

        center += Vector3.down * 15;

        // Uses the first floor piece's height as the trigger line, so Phase1Floor needs at least
        // one element.
        yield return FallTransition(HeadPhase2, transform.position, center, 5, true, Phase1Floor, Phase1Floor[0].position.y);
    }

    IEnumerator Phase2()
    {
        phase = 2;
        random = new XRandom(667);
        // Teleports are shorter from here on: 1.125 s instead of 1.35 s.
        this.teleportSpeed = 0.75f;
        Head.sprite = HeadPhase2;
        var actions = new List<System.Func<IEnumerator>>
        {
            () => PingRing(5),
            () => SinPhase(true, true, true, true),
            () => Snipe(3),
            () => CrossSwipe(),
        };

        System.Func<IEnumerator> lastAction = null;

        while (Health.IsAlive)
        {
            var action = random.Item(actions, exclusionPredicate: d => d != lastAction);
            lastAction = action;
            yield return action();
            if (nextPhase) break;
            yield return Idle(1);
        }

        yield return (Teleport(center));
        center += Vector3.down * 15;

        yield return FallTransition(HeadPhase3, transform.position, center, 5, true, Phase2Floor, Phase2Floor[0].position.y);
    }

    IEnumerator Phase3()
    {
        phase = 3;
        random = new XRandom(1337);
        HitArea.Multiplier = 2;

        this.teleportSpeed = 0.75f;
        this.ProjectileRing.Count = this.ProjectileRing.Count + 2;
        var actions = new List<System.Func<IEnumerator>>
        {
            () => PingRing(5),
            () => SinPhase(true, true, true, true),
            () => Snipe(3),
            () => CrossSwipe(),
        };

        System.Func<IEnumerator> lastAction = null;

        // This loop has no nextPhase exit. It ends when Health is no longer alive, and the Hurt
        // handler stops it at that point as well.
        while (Health.IsAlive)
        {
            var action = random.Item(actions, exclusionPredicate: d => d != lastAction);
            lastAction = action;
            yield return action();
            yield return Idle(1);
        }
    }

    IEnumerator Death()
    {
        // The attack stopped on death never ran its cleanup, so its beams and preview go off here.
        Shooter1Beam.Preview.enabled = false;
        Shooter1Beam.EnableBeam = Shooter2Beam.EnableBeam = Shooter3Beam.EnableBeam = Shooter4Beam.EnableBeam = false;
        // The 100 gems spawn only after the last boss part has been exploded and hidden.
        yield return ExplodeAndDestroy(BossParts, 0.25f, 100);
        Interpreter.Resume();
        Interpreter.Stop();
        // The gem is released at the current center, which depends on how many phase transitions
        // have run.
        this.BossGem.Destination = center;
        this.BossGem.Release();
    }

    /// <summary>
    /// Lerps linearly from start to end over duration and spawns an explosion about every 0.1 s
    /// when explode is set. Until the boss first drops below floorY, each explosion flips the head
    /// between the old and new sprite, and afterward it stays on the new one. The -9999 default
    /// keeps the floor from triggering.
    /// </summary>
    IEnumerator FallTransition(Sprite headSprite, Vector3 start, Vector3 end, float duration = 5, bool explode = false, Transform[] floor = null, float floorY = -9999)
    {
        float timer = 0;
        bool hasExplodedFloor = false;
        float explodeTimer = 0;

        var pool = ObjectPoolManager.GetPool(BossExplosion);
        var oldHeadSprite = Head.sprite;
        while (timer < duration)
        {
            yield return new WaitForFixedUpdate();
            timer += Timeline.fixedDeltaTime;
            explodeTimer += Timeline.fixedDeltaTime;

            float t = timer / duration;

            transform.position = Vector3.Lerp(start, end, t);

            if (explode && explodeTimer > 0.1f)
            {
                explodeTimer = 0;
                pool.Instantiate(transform.position + (Vector3)Random.insideUnitCircle * 2, Quaternion.identity, transform);
                if (!hasExplodedFloor) Head.sprite = Head.sprite != headSprite ? headSprite : oldHeadSprite;
                else Head.sprite = headSprite;
            }

            // Floor destruction starts once and runs alongside the fall in its own coroutine.
            if (!hasExplodedFloor && transform.position.y < floorY)
            {
                hasExplodedFloor = true;
                StartCoroutine(ExplodeAndDestroy(floor, 0.1f));
            }
        }

        // Clearing the flag here lets the next phase's loop run, and any nextPhase raised during
        // the fall is dropped too.
        nextPhase = false;
    }

    /// <summary>
    /// Phases run in order, and each waits until the previous one returns.
    /// </summary>
    public override IEnumerator Sequence()
    {
        yield return Phase1();
        yield return Phase2();
        yield return Phase3();
    }

    /// <summary>
    /// Spawns ten explosions at random gaps of up to delay, swaps the head sprite on the sixth, and
    /// keeps HitArea disabled throughout.
    /// </summary>
    IEnumerator PhaseTransition(Sprite headSprite, float delay = 0.12f)
    {
        HitArea.enabled = false;
        var pool = ObjectPoolManager.GetPool(BossExplosion);
        for (int i = 0; i < 10; i++)
        {
            pool.Instantiate(transform.position + (Vector3)Random.insideUnitCircle * 2, Quaternion.identity, transform);
            if (i == 5) Head.sprite = headSprite;
            yield return Timeline.WaitForSeconds(Random.value * delay);
        }
        HitArea.enabled = true;
    }

    /// <summary>
    /// Explodes each source three times at random gaps of up to delay, then deactivates it. An
    /// empty array spawns no explosions. HitArea stays disabled for the whole run and is re-enabled
    /// at the end.
    /// </summary>
    IEnumerator ExplodeAndDestroy(Transform[] sources, float delay, int gemCount = 0)
    {
        HitArea.enabled = false;
        var pool = ObjectPoolManager.GetPool(BossExplosion);
        foreach (var t in sources)
        {
            for (int i = 0; i < 3; i++)
            {
                pool.Instantiate(t.position + (Vector3)Random.insideUnitCircle * 2, Quaternion.identity, transform);
                yield return Timeline.WaitForSeconds(Random.value * delay);
            }
            t.gameObject.SetActive(false);
        }
        if (gemCount > 0) GemSpawner.Spawn(transform.position, Vector2.zero, gemCount);
        HitArea.enabled = true;
    }
}
