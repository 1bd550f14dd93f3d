/*
 * Drives a boss that travels along the level relative to the camera. A BOSS command from the spawn
 * interpreter pauses the interpreter and starts a fight that loops between an idle phase with
 * shooting and a flamethrower phase. Health events keep the UI in step and enrage the boss once it
 * drops below half health. On death the boss stops every coroutine, blows up its child objects one
 * by one and releases the gem. Move is shared by the fight phases and the death sequence, and it
 * reads the enraged flag and the speed field, which persist across calls.
 */
using System.Collections;
using System.Linq;
using Chronos;
using UnityEngine;
using UnityEngine.UI;

public class FactoryBoss : MonoBehaviour
{
    [Header("Components")]
    public Timeline Timeline;
    public Health Health;
    public Animator Animator;
    public LevelSpawnInterpreter Interpreter;
    public ConeShoot ConeShoot;
    public GemSpawner GemSpawner;
    public HitArea HitArea;
    public BossGem BossGem;
    public Transform Skull;
    public FlashSprite SkullFlash;
    public Transform ProjectileSource;
    public ProjectilePoolObject Projectile;
    public FlashSprite EyeSprite;

    [Header("Movement")]
    public float Acceleration = 400f;
    public float AccelerationCatchUp = 1000f;

    public float MaxSpeed = 10f;
    public float MaxSpeedCatchUp = 20f;

    public float Damp = 10f;

    [Header("Shooting")]
    public float ShootInterval = 2f;
    public float ShootForce = 100f;

    [Header("UI")]
    public Slider HealthSlider;
    public Text HealthText;
    public CanvasGroup HealthCanvasGroup;

    [Header("Prefabs")]
    public PoolObject ExplosionPrefab;

    [Header("Audio")]
    public AudioClip BossMusic;
    public AudioClip ShootClip;
    public AudioClip FlameClip;

    /// <summary>
    /// Set only when WaitForPlayer reports the player. Until then Move still updates speed but
    /// leaves the position and the health bar untouched.
    /// </summary>
    private Player player;
    private ObjectPool projectilePool;
    private Coroutine sequence;
    /// <summary>
    /// Turned on only at the end of SwapSprites. It doubles max speed, scales acceleration by 1.8
    /// and makes Shoot use the cone.
    /// </summary>
    private bool enraged = false;

    /// <summary>
    /// Carried between Move calls, so acceleration and damping build on each other frame after
    /// frame.
    /// </summary>
    private float speed = 0f;

    void Start()
    {
        Interpreter.OnCommand += (c) =>
        {
            // c[0] is the command keyword. The interpreter stays paused until Death or the
            // player's death resumes it.
            if (c[0] == "BOSS")
            {
                Debug.Log("Boss");
                sequence = StartCoroutine(Sequence());
                Interpreter.Pause();
            }
        };

        projectilePool = ObjectPoolManager.GetPool(Projectile);

        // Captured by the Hurt handler so that the sprite swap happens only once, even though Hurt
        // keeps firing below half health.
        bool hasSwapped = false;

        Health.Hurt += () =>
        {
            SkullFlash.DoFlash();

            // Gives a 0 to 1 fill. For example, 37.5 of 100 health shows 0.375 on the slider and
            // 37/100 as text.
            HealthSlider.value = Health.Value / Health.Max;
            HealthText.text = Mathf.FloorToInt(Health.Value) + "/" + Mathf.FloorToInt(Health.Max);

            if (Health.Value < Health.Max / 2f && !hasSwapped)
            {
                hasSwapped = true;
                StartCoroutine(SwapSprites());
                HitArea.Multiplier = 2f;
            }
        };

        Health.Death += () =>
        {
            // Stops the fight with its phases and started volleys, or nothing if it never began.
            StopAllCoroutines();
            StartCoroutine(Death());
        };

        // The callback may run after Start has returned. The player's death hook resumes the
        // paused interpreter.
        WaitForPlayer.Wait((p) =>
        {
            player = p;
            player.Health.Death += () =>
            {
                Interpreter.Resume();
            };
        });
    }

    IEnumerator Death()
    {
        Interpreter.Resume();
        Interpreter.Stop();

        var pool = ObjectPoolManager.GetPool(ExplosionPrefab);

        // Drops by 0.5 per second of fixed time until it is at most 0.1. Starting from 1, it gets
        // there after about 1.8 s of segment waits, so the boss slows down while it explodes
        // without stopping.
        var speedMultiplier = 1f;

        // The result includes this transform itself, so the root flashes and explodes too. The
        // array is taken once, before any segment is hidden.
        foreach (var segment in GetComponentsInChildren<Transform>())
        {
            // Unity's null check skips segments that were destroyed after the array was taken.
            if (segment == null)
                continue;

            var flashes = segment.GetComponentsInChildren<FlashSprite>();

            foreach (var e in flashes)
            {
                e.DoFlash();
            }

            pool.Instantiate(segment.position + (Vector3)Random.insideUnitCircle * 3f, Quaternion.identity);

            var timer = 0f;

            // The random bound is rolled again on every check, so each segment waits somewhere
            // between 0.03 and 0.13 s.
            while (timer < 0.03f + Random.value * 0.1f)
            {
                yield return new WaitForFixedUpdate();
                timer += Timeline.fixedDeltaTime;

                if (speedMultiplier > 0.1f)
                {
                    speedMultiplier -= Timeline.fixedDeltaTime * 0.5f;
                }
                Move(speedMultiplier);
            }

            // The root stays active because deactivating it would halt this coroutine before the
            // gem is released.
            if (segment != transform)
                segment.gameObject.SetActive(false);
        }

        BossGem.Destination = Skull.position;
        BossGem.Release();
    }

    /// <summary>
    /// First swaps every AltSprite in sibling order and flashes each one. Then it makes five passes
    /// that spawn an explosion at every sprite, 0.1 s apart. With 4 sprites, enraged turns on after
    /// 5 × 4 × 0.1 = 2 s.
    /// </summary>
    IEnumerator SwapSprites()
    {
        var pool = ObjectPoolManager.GetPool(ExplosionPrefab);

        foreach (var g in GetComponentsInChildren<AltSprite>().OrderBy(d => d.transform.GetSiblingIndex()))
        {
            g.Swap();
            var f = g.GetComponent<FlashSprite>();
            if (f != null)
            {
                f.DoFlash();
            }
        }

        for (int i = 0; i < 5; i++)
        {
            foreach (var g in GetComponentsInChildren<AltSprite>().OrderBy(d => d.transform.GetSiblingIndex()))
            {
                pool.Instantiate(g.transform.position + (Vector3)Random.insideUnitCircle * 3f, Quaternion.identity);
                yield return Timeline.WaitForSeconds(0.1f);
            }
        }

        enraged = true;
    }

    /// <summary>
    /// The sound plays in both modes. When enraged, the cone replaces the pooled single projectile.
    /// </summary>
    void Shoot()
    {
        SoundManager.PlayAtPosition(ProjectileSource.position, ShootClip, 1f);

        if (enraged)
        {
            ConeShoot.DoShoot();
            return;
        }

        var p = projectilePool.Instantiate(ProjectileSource.position, Quaternion.LookRotation(ProjectileSource.forward)) as ProjectilePoolObject;
        p.Rigidbody2D.AddForce(ProjectileSource.forward * ShootForce);
    }

    IEnumerator Sequence()
    {
        MusicManager.CrossFade(BossMusic, true);

        // Health is checked only between cycles. The death handler's StopAllCoroutines ends this
        // coroutine mid-phase anyway.
        while (Health.IsAlive)
        {
            yield return Idle();
            yield return Flamethrower();
        }
    }

    IEnumerator ShootSequence()
    {
        var shotCount = enraged ? 3 : 3;

        for (int i = 0; i < shotCount; i++)
        {
            EyeSprite.DoFlash();
            yield return Timeline.WaitForSeconds(.25f);
        }

        // The first loop is a 0.75 s wind-up of three eye flashes. This loop fires three shots
        // 0.25 s apart.
        for (int i = 0; i < shotCount; i++)
        {
            yield return Timeline.WaitForSeconds(.25f);
            EyeSprite.DoFlash();
            Shoot();
        }
    }

    IEnumerator Idle()
    {
        Animator.SetBool("Flamethrower", false);

        var timer = 10f;
        // Starting at ShootInterval − 2 makes the first volley begin just over 2 s into Idle. With
        // the default interval of 2, the 10 s phase starts volleys at about 2, 4, 6, 8 and 10 s.
        var shootTimer = ShootInterval - 2f;

        while (timer >= 0f)
        {
            timer -= Timeline.fixedDeltaTime;
            shootTimer += Timeline.fixedDeltaTime;

            if (shootTimer > ShootInterval)
            {
                // Started but not awaited, so a volley can still be firing after Idle has handed
                // over to Flamethrower.
                StartCoroutine(ShootSequence());
                shootTimer = 0f;
            }

            Move(1f);

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator Flamethrower()
    {
        Animator.SetBool("Flamethrower", true);

        var timer = 3.5f;
        // The flame sound first plays 2.5 s in, then every 0.125 s until the 3.5 s phase ends,
        // which is about 8 plays.
        var soundTimer = 2.5f;

        while (timer >= 0f)
        {
            timer -= Timeline.fixedDeltaTime;

            soundTimer -= Timeline.fixedDeltaTime;

            if (soundTimer <= 0f)
            {
                soundTimer = 0.125f;
                SoundManager.PlayAtPosition(ProjectileSource.position, FlameClip, 1f);
            }

            Move(.9f);

            yield return new WaitForFixedUpdate();
        }
    }

    void Move(float speedMultiplier)
    {
        // Measures the boss's x against a point 10 units left of the camera. A value below −5
        // means the boss is more than 15 units left of the camera, and then the catch-up values
        // apply.
        var distance = transform.position.x - Game.Instance.GameCamera.transform.position.x + 10f;

        var acceleration = distance < -5f ? AccelerationCatchUp : Acceleration;
        var maxSpeed = distance < -5f ? MaxSpeedCatchUp : MaxSpeed;

        maxSpeed *= enraged ? 2f : 1f;

        // Speed only gains while it is under the max, and it loses Damp·dt of itself on every
        // step. With Acceleration 400, Damp 10 and dt 0.02, one step from 0 reaches 8 and then
        // damps to 6.4.
        if (speed < maxSpeed)
        {
            speed += (enraged ? 1.8f : 1) * acceleration * Timeline.fixedDeltaTime;
        }

        speed -= speed * Damp * Timeline.fixedDeltaTime;

        if (player != null)
        {
            HealthCanvasGroup.alpha = Mathf.Min(1f, HealthCanvasGroup.alpha + Timeline.fixedDeltaTime);

            var p = transform.position;
            // speedMultiplier scales only this step's movement, not the stored speed.
            p.x += speedMultiplier * speed * Timeline.fixedDeltaTime;

            // Eases y toward 4 units above the player, with world height 4 as the upper limit.
            p.y = Mathf.Lerp(p.y, Mathf.Min(4f, player.transform.position.y + 4f), Timeline.fixedDeltaTime * 3f);

            transform.position = p;
        }
    }
}
