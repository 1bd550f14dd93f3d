/*
 * Drives a scripted boss that reacts to "BOSS" commands from the level spawn interpreter. Each
 * command starts a coroutine: entering, leaving, shooting rounds, laser rounds, shedding its
 * spine, or a final phase. Each of these coroutines calls LevelSpawnInterpreter.Resume when it
 * finishes, so the level script only moves on once the boss's move is done. Every movement step
 * waits for a fixed update, is timed with the Chronos Timeline, and calls AnimateSpine so the
 * bones sway. EnableColliders switches the hit colliders and also sets the flag FixedUpdate uses
 * to fade the health bar and dim the head. FrameDuration and IntervalWhile are the shared timing
 * helpers, and their frame callbacks return true to cut a phase short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Chronos;
using UnityEngine.UI;

public class BoneyardBoss : Enemy
{
    /// <summary>
    /// Horizontal amplitude multiplier applied to the whole spine wave in GetSpineX.
    /// </summary>
    public float Scale = 0.1f;
    /// <summary>
    /// Multiplies Timeline.time before it is fed to the spine wave, so a larger value makes the
    /// sway faster.
    /// </summary>
    public float TimeScale = 4.1f;

    public Transform[] Spine;
    public SpriteRenderer Head;
    public Collider2D[] Colliders;
    public Transform LeftEye;
    public Transform RightEye;

    public GemSpawner GemSpawner;
    public HitArea[] HitAreas;
    public Sprite Phase3Head;
    public BossGem BossGem;
    public Slider HealthSlider;
    public Text HealthText;
    public CanvasGroup HealthCanvasGroup;
    public AudioClip BossTransition;
    public AudioClip BossMusic;

    public ProjectilePoolObject Projectile;
    public float ProjectileSpeed = 1500;
    public PoolObject Laser;

    public PoolObject Explosion;
    public LevelSpawnInterpreter LevelSpawnInterpreter;
    /// <summary>
    /// Scales how quickly TrackPlayer closes the vertical gap to the target.
    /// </summary>
    public float LaserTrackSpeed = 0.5f;

    /// <summary>
    /// Mirrors the last value passed to EnableColliders; FixedUpdate reads it to decide whether the
    /// boss looks vulnerable.
    /// </summary>
    private bool enabledColliders = false;
    private Coroutine ai;

    /// <summary>
    /// Horizontal offset of a bone at local height y and time t: a small fast wave plus a slower
    /// wave three times larger, times Scale. With Scale 0.1 the result stays within ±0.4.
    /// </summary>
    private float GetSpineX(float y, float t)
    {
        return (Mathf.Sin(y + t * 0.76f) * 1 + Mathf.Sin(y * 0.7f + t * 0.3f) * 3) * Scale;
    }

    public override void Start()
    {
        base.Start();

        // Starts hidden 15 units below the origin; Spawn and ENTER raise it from there.
        transform.position = Vector3.down * 15;

        LevelSpawnInterpreter.OnCommand += OnCommand;

        HealthCanvasGroup.alpha = 0;
        EnableColliders(false);

        // When the player dies, the boss turns invulnerable, stops every running phase, lets the
        // level script continue and sinks back out of view.
        WaitForPlayer.Wait((player) =>
        {
            player.Health.Death += () =>
            {
                EnableColliders(false);
                StopAllCoroutines();
                LevelSpawnInterpreter.Resume();
                StartCoroutine(MoveTo(Vector3.down * 15, 2, true));
            };
        });
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        // Slider takes a 0..1 fraction; the text floors both values, so 123.7 of 500 shows as
        // "123/500".
        HealthSlider.value = Health.Value / Health.Max;
        HealthText.text = Mathf.FloorToInt(Health.Value) + "/" + Mathf.FloorToInt(Health.Max);

        // Eases toward full opacity while vulnerable and toward zero otherwise. Color.white * 0.65
        // also scales alpha, so the dimmed head is partly transparent as well as grey.
        HealthCanvasGroup.alpha = Mathf.Lerp(HealthCanvasGroup.alpha, enabledColliders ? 1 : 0, Timeline.fixedDeltaTime * 3);
        Head.color = Color.Lerp(Head.color, enabledColliders ? Color.white : Color.white * 0.65f, Timeline.fixedDeltaTime * 4);
    }

    /// <summary>
    /// Only commands whose first word is "BOSS" are handled, and the second word picks the action.
    /// SHOOT and LASERS also read an integer from the third word with int.Parse, which throws if
    /// that word is missing or not a number.
    /// </summary>
    public void OnCommand(string[] command)
    {
        if (command[0] != "BOSS")
        {
            return;
        }

        if (command[1] == "SPAWN")
        {
            StartCoroutine(Spawn());
        }

        if (command[1] == "ENTER")
        {
            StartCoroutine(MoveTo(Vector3.up * 4, 2, true));
        }

        if (command[1] == "LEAVE")
        {
            EnableColliders(false);
            StartCoroutine(MoveTo(Vector3.down * 15, 2, true));
        }

        if (command[1] == "SHOOT")
        {
            // The number is the health value at which the shooting phase ends.
            StartCoroutine(Shoot(int.Parse(command[2])));
        }

        if (command[1] == "LASERS")
        {
            // The number is how many laser shots to fire.
            StartCoroutine(Lasers(int.Parse(command[2])));
        }

        if (command[1] == "FREE")
        {
            StartCoroutine(Free());
        }

        if (command[1] == "FINAL")
        {
            StartCoroutine(Final());
        }
    }

    /// <summary>
    /// Rises from y = -15 to y = 4 over 8 seconds while the transition music plays. Colliders stay
    /// off until it arrives; then it switches to the boss music and resumes the script.
    /// </summary>
    public IEnumerator Spawn()
    {
        Debug.Log("BOSS: Spawn");
        EnableColliders(false);
        transform.position = Vector3.down * 15;

        MusicManager.CrossFade(BossTransition, false);

        var timer = 0.0f;
        var enterDuration = 8.0f;

        // Uses <= so the last step can push lerp01 slightly past 1. Mathf.SmoothStep clamps its
        // input, so the boss still ends exactly at y = 4.
        while (timer <= enterDuration)
        {
            yield return new WaitForFixedUpdate();
            timer += Timeline.fixedDeltaTime;

            var lerp01 = timer / enterDuration;
            transform.position = Vector3.up * (Mathf.SmoothStep(-15, 4, lerp01));
            AnimateSpine();
        }

        MusicManager.CrossFade(BossMusic, true);

        EnableColliders(true);
        LevelSpawnInterpreter.Resume();
    }

    /// <summary>
    /// Eases from the current position to destination over duration seconds, with delta fixed at
    /// the start. For example, moving from y 4 to y -15 over 2 seconds puts it at y -5.5 after 1
    /// second, since SmoothStep gives 0.5 at the midpoint.
    /// </summary>
    public IEnumerator MoveTo(Vector3 destination, float duration, bool colliders)
    {
        var start = transform.position;
        var delta = destination - start;
        var timer = 0.0f;

        while (timer < duration)
        {
            yield return new WaitForFixedUpdate();
            timer += Timeline.fixedDeltaTime;

            var lerp01 = timer / duration;
            transform.position = start + delta * Mathf.SmoothStep(0, 1, lerp01);
            AnimateSpine();
        }

        LevelSpawnInterpreter.Resume();
    }

    /// <summary>
    /// Sheds the spine from the tail up to Spine[1], one bone every 0.1 to 0.2 seconds with an
    /// explosion at each, while drifting toward y = 6. Spine[0] is kept. Afterwards the head sprite
    /// changes and every hit area takes double damage.
    /// </summary>
    IEnumerator Free()
    {
        Debug.Log("BoneyardBoss::Free");
        EnableColliders(false);
        var pool = ObjectPoolManager.GetPool(Explosion);


        for (int i = Spine.Length - 1; i >= 1; i--)
        {
            Spine[i].gameObject.SetActive(false);
            pool.Instantiate(Spine[i].transform.position);

            yield return FrameDuration(0.1f + Random.value * 0.1f, () =>
            {
                transform.position = Vector3.Lerp(transform.position, Vector3.up * 6, Timeline.fixedDeltaTime * 3);
                AnimateSpine();
                // Returning false makes FrameDuration always run its full time.
                return false;
            });
        }

        pool.Instantiate(Head.transform.position);
        Head.sprite = Phase3Head;

        foreach (var hitArea in HitAreas)
        {
            hitArea.Multiplier = 2.0f;
        }

        LevelSpawnInterpreter.Resume();
    }

    /// <summary>
    /// Keeps x and eases y toward a slow sine between 0 and 6.
    /// </summary>
    public void WaveMovement()
    {
        var destination = new Vector3(transform.position.x, Mathf.Sin(Timeline.time * 0.5f) * 3 + 3, transform.position.z);
        transform.position = Vector3.Lerp(transform.position, destination, Timeline.fixedDeltaTime * 3);
    }

    /// <summary>
    /// x swings at half the frequency of y, so the target traces a figure-eight around y = 3. The
    /// scale argument narrows the horizontal swing.
    /// </summary>
    void FinalMovement(float scale)
    {
        var destination = new Vector3(Mathf.Sin(Timeline.time * 0.5f) * 8 * scale, Mathf.Sin(Timeline.time * 1.0f) * 4 + 3, transform.position.z);
        transform.position = Vector3.Lerp(transform.position, destination, Timeline.fixedDeltaTime * 3);
    }

    /// <summary>
    /// Resumes the script after one fixed step, so the level keeps running during the fight. While
    /// alive, the boss repeats five rounds of 2 seconds of movement followed by three eye volleys 1
    /// second apart, then fires three laser shots.
    /// </summary>
    IEnumerator Final()
    {
        Debug.Log("BoneyardBoss::Final");
        EnableColliders(true);
        var pool = ObjectPoolManager.GetPool(Projectile);

        yield return new WaitForFixedUpdate();

        LevelSpawnInterpreter.Resume();

        // Start time for the width ramp: (now - time) / 3, capped at 1, so 1.5 seconds in the
        // swing is half width.
        var time = Timeline.time;

        while (Health.IsAlive)
        {
            for (int i = 0; i < 5; i++)
            {
                yield return FrameDuration(2, () =>
                {
                    FinalMovement(Mathf.Min((Timeline.time - time) / 3.0f, 1.0f));
                    AnimateSpine();
                    return !Health.IsAlive;
                });

                yield return IntervalWhile(3, 1.0f, () =>
                {
                    FlashEyes();
                    EyeProjectiles(LeftEye.position, Vector3.left, 3, 90, pool);
                    EyeProjectiles(RightEye.position, Vector3.right, 3, 90, pool);
                }
                , () =>
                {
                    FinalMovement(Mathf.Min((Timeline.time - time) / 3.0f, 1.0f));
                    AnimateSpine();
                    return !Health.IsAlive;
                });
            }

            for (int i = 0; i < 3; i++)
            {
                yield return LaserShot(3, () =>
                {
                    AnimateSpine();
                    return !Health.IsAlive;
                });
            }
        }
    }

    /// <summary>
    /// Halts every running phase before the death sequence starts.
    /// </summary>
    public override void OnDeath()
    {
        StopAllCoroutines();
        StartCoroutine(Death());
    }

    /// <summary>
    /// Stops the script, kills every other live enemy, then spends ten 0.4-second intervals (about
    /// 4 seconds) on explosions around the head while the boss sinks, turns and fades its bar. Only
    /// then does it resume the script and release the reward gem.
    /// </summary>
    IEnumerator Death()
    {
        Debug.Log("BoneyardBoss::Death");
        EnableColliders(false);
        var pool = ObjectPoolManager.GetPool(Explosion);

        LevelSpawnInterpreter.Stop();

        var enemies = FindObjectsOfType<Enemy>();

        foreach (var enemy in enemies)
        {
            if (enemy != null && enemy.gameObject.activeInHierarchy && enemy.Health.IsAlive)
            {
                // Ideally, this damage should only kill the Enemy and not drop any gems. However destroying the enemies in other ways would likely result in NPEs.
                enemy.Health.DoDamage(999, null, false);
            }
        }

        yield return IntervalWhile(10, 0.4f, () =>
        {
            var explosionPosition = Head.transform.position + (Vector3)(Random.insideUnitCircle * 2);
            pool.Instantiate(explosionPosition);
            FlashSprite.DoFlash();
        }, () =>
        {
            HealthCanvasGroup.alpha -= Timeline.fixedDeltaTime;
            transform.position += Vector3.down * 5 * Timeline.fixedDeltaTime;
            // Transform.Rotate takes degrees, so this turns one degree per second of timeline
            // time.
            transform.Rotate(0, 0, Timeline.fixedDeltaTime);
            return false;
        });

        LevelSpawnInterpreter.Resume();

        BossGem.Release();
    }

    /// <summary>
    /// Calls frameFunc after each fixed step until duration seconds of timeline time have passed; a
    /// true return ends it early. With any positive duration, frameFunc runs at least once.
    /// </summary>
    IEnumerator FrameDuration(float duration, System.Func<bool> frameFunc)
    {
        var timer = 0.0f;

        while (timer < duration)
        {
            yield return new WaitForFixedUpdate();
            timer += Timeline.fixedDeltaTime;

            if (frameFunc())
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Runs times intervals of fixed steps and calls intervalFunc at the end of each. With (3, 1.0)
    /// it fires at about 1, 2 and 3 seconds. If frameFunc returns true, the whole helper ends and
    /// any pending intervalFunc call is skipped.
    /// </summary>
    IEnumerator IntervalWhile(int times, float interval, System.Action intervalFunc, System.Func<bool> frameFunc)
    {
        for (int i = 0; i < times; i++)
        {
            var timer = 0.0f;
            while (timer < interval)
            {
                yield return new WaitForFixedUpdate();
                timer += Timeline.fixedDeltaTime;

                if (frameFunc())
                {
                    yield break;
                }
            }

            intervalFunc();
        }
    }

    /// <summary>
    /// Spreads count shots evenly across cone degrees centred on direction. With count 3 and cone
    /// 90 the angles are -45, 0 and 45. Each shot spawns 0.5 units out and gets a force of
    /// ProjectileSpeed.
    /// </summary>
    void EyeProjectiles(Vector3 center, Vector3 direction, int count, float cone, ObjectPool pool)
    {
        for (int i = 0; i < count; i++)
        {
            var angle = (((float)i / (count - 1)) - 0.5f) * cone;
            var dir = Quaternion.AngleAxis(angle, Vector3.forward) * direction;

            var projectile = (ProjectilePoolObject)pool.Instantiate(center + dir.normalized * 0.5f, Quaternion.LookRotation(dir.normalized));
            projectile.Rigidbody2D.AddForce(dir.normalized * ProjectileSpeed);
        }
    }

    /// <summary>
    /// Moves vertically toward a point 0.5 below the target, at a speed proportional to the gap. A
    /// gap of 4 with speed 2 and LaserTrackSpeed 0.5 starts at 4 units per second. Returns true
    /// while still more than 0.5 away.
    /// </summary>
    bool TrackPlayer(float speed = 1.0f)
    {
        var destinationY = Target.transform.position.y - 0.5f;
        var diff = transform.position.y - destinationY;

        transform.position += Vector3.down * diff * LaserTrackSpeed * speed * Timeline.fixedDeltaTime;

        return Mathf.Abs(diff) > 0.5f;
    }

    /// <summary>
    /// Turns on the eye particles and tracks the player until aligned, then gives three eye flashes
    /// 0.125 seconds apart while the head straightens. It then fires one laser from each eye unless
    /// frameFunc cancelled. The particles are stopped and cleared either way.
    /// </summary>
    public IEnumerator LaserShot(float speed, System.Func<bool> frameFunc)
    {
        var pool = ObjectPoolManager.GetPool(Laser);

        var leftEyeParticles = LeftEye.GetComponentInChildren<ParticleSystem>();
        var rightEyeParticles = RightEye.GetComponentInChildren<ParticleSystem>();

        var leftEmission = leftEyeParticles.emission;
        var rightEmission = rightEyeParticles.emission;

        leftEmission.enabled = true;
        rightEmission.enabled = true;

        while (TrackPlayer(speed))
        {
            AnimateSpine();
            yield return new WaitForFixedUpdate();
        }

        leftEmission.enabled = true;
        rightEmission.enabled = true;

        // Set inside the frame callback, so after the wait it tells whether the charge was cut
        // short.
        var canceled = false;

        yield return IntervalWhile(3, 0.125f, () =>
        {
            FlashEyes();
        }, () =>
        {
            // Passing false leaves Spine[0] alone so the Slerp below can turn the head upright
            // before the lasers fire along the eye rotations.
            AnimateSpine(false);
            Spine[0].transform.rotation = Quaternion.Slerp(Spine[0].transform.rotation, Quaternion.identity, Timeline.fixedDeltaTime * 15);

            canceled = frameFunc();

            return canceled;
        });

        if (!canceled)
        {
            pool.Instantiate(LeftEye.position, LeftEye.rotation);
            pool.Instantiate(RightEye.position, RightEye.rotation);
        }

        leftEmission.enabled = false;
        rightEmission.enabled = false;
        leftEyeParticles.Clear();
        rightEyeParticles.Clear();
    }

    /// <summary>
    /// Fires count laser shots, with one second of slower tracking after each, then resumes the
    /// script.
    /// </summary>
    public IEnumerator Lasers(int count)
    {
        Debug.Log("BoneyardBoss::Lasers");

        EnableColliders(true);
        FlashEyes();

        for (int i = 0; i < count; i++)
        {
            yield return LaserShot(2, () =>
            {
                return false;
            });

            yield return IntervalWhile(1, 1.0f, () =>
            {
                return;
            }, () =>
            {
                TrackPlayer(1.5f);
                AnimateSpine();
                return false;
            });
        }

        LevelSpawnInterpreter.Resume();
    }

    /// <summary>
    /// Repeats 2 seconds of wave movement and three volleys until health drops to untilHealth or
    /// below, checked every fixed step.
    /// </summary>
    public IEnumerator Shoot(int untilHealth)
    {
        Debug.Log("BoneyardBoss::Shoot " + untilHealth);

        EnableColliders(true);

        var pool = ObjectPoolManager.GetPool(Projectile);

        while (Health.Value > untilHealth)
        {
            yield return FrameDuration(2, () =>
            {
                WaveMovement();
                AnimateSpine();
                return Health.Value <= untilHealth;
            });

            // Restarts at 0 for each round, so the three volleys alternate straight, tilted by 15
            // degrees (mirrored between the eyes), then straight.
            int i = 0;

            yield return IntervalWhile(3, 1.0f, () =>
            {
                i++;
                FlashEyes();
                EyeProjectiles(LeftEye.position, Quaternion.AngleAxis(i % 2 == 0 ? 15 : 0, Vector3.forward) * Vector3.left, 3, 90, pool);
                EyeProjectiles(RightEye.position, Quaternion.AngleAxis(i % 2 == 0 ? -15 : 0, Vector3.forward) * Vector3.right, 3, 90, pool);
            }, () =>
            {
                WaveMovement();
                AnimateSpine();
                return Health.Value <= untilHealth;
            });
        }

        yield return null;

        LevelSpawnInterpreter.Resume();

        yield return null;
    }

    /// <summary>
    /// Stopping first makes Play restart the eye animation from the beginning even if it is
    /// mid-play.
    /// </summary>
    private void FlashEyes()
    {
        LeftEye.GetComponent<Animation>().Stop();
        LeftEye.GetComponent<Animation>().Play();
        RightEye.GetComponent<Animation>().Stop();
        RightEye.GetComponent<Animation>().Play();
    }

    private void EnableColliders(bool enable)
    {
        enabledColliders = enable;

        foreach (var collider in Colliders)
        {
            collider.enabled = enable;
        }
    }

    /// <summary>
    /// For each bone, samples the wave at its height and 0.2 above it. The tilt comes from the
    /// slope between the two samples, and the bone sits at their midpoint. Equal samples give
    /// Atan2(0.2, 0) = 90 degrees, minus 90, which is upright. The head bone Spine[0] is tilted
    /// only 20 percent, or not moved at all when animateHead is false.
    /// </summary>
    private void AnimateSpine(bool animateHead = true)
    {
        foreach (var bone in Spine)
        {
            var x = GetSpineX(bone.localPosition.y, Timeline.time * TimeScale);
            var xf = GetSpineX(bone.localPosition.y + 0.2f, Timeline.time * TimeScale);

            var angle = Mathf.Atan2(0.2f, xf - x) * Mathf.Rad2Deg - 90;

            if (bone != Spine[0] || animateHead)
            {
                if (bone == Spine[0])
                {
                    angle *= 0.2f;
                }

                bone.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                bone.localPosition = new Vector3(x + (xf - x) / 2, bone.localPosition.y, bone.localPosition.z);
            }
        }
    }
}
