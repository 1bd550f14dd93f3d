/*
 * Runs a two-phase boss fight between a small teleporting figure and a large body, as a chain of
 * coroutines timed on the Timeline clock. After the base Sequence, Phase1 picks random attacks,
 * never the same one twice in a row, until health falls to half. Phase2 then mixes the large
 * body's swipes with small-figure attacks. Most attacks end in Dive, which returns the figure to
 * the ground before the next pause. Death cancels everything, explodes the body and the level
 * pieces, and Escape carries the player out, records the clear in the save and loads the outro
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XEntity;
using Random = UnityEngine.Random;

public class InfernoBoss : Boss
{
    [Header("Components")]
    public Health Health;
    public Animator SmallGuy;
    public Animator BigGuy;
    public Lava Lava;
    public TriggerArea ExitTrigger;
    public Transform Ladder;
    public BossHealthBar HealthBar;
    public SpriteRenderer SmallGuyGraphic;
    public FlashSprite SmallGuyFlashSprite;
    public Transform HandLeft;
    public Transform HandRight;

    [Header("Parameters")]
    public float LavaRaiseSpeed = 2f;
    public float DiveSpeed = 30f;
    /// <summary>
    /// These are private, so Unity does not serialize them and the values set here are the ones
    /// used.
    /// </summary>
    private float FallSpeed = 5f;
    private float FallShootInterval = 0.1f;
    private float ProjectileForce = 500f;
    public ProjectilePoolObject NormalProjectile;
    public ProjectilePoolObject FollowingProjectile;
    public PoolObject LaserBeam;
    public PoolObject MuzzleFlash;

    [Header("Effects")]
    public PoolObject BossExplosion;
    public Transform[] Phase2Explosions;
    public Transform[] LevelExplosions;
    public Transform[] BigGuyExplosions;
    public Transform[] SmallGuyExplosions;
    public LayerMask GroundMask;

    [Header("Audio")]
    public AudioClip Phase1Music;
    public AudioClip Phase2Music;
    public AudioClip TeleportStartClip;
    public AudioClip TeleportEndClip;
    public AudioClip DiveClip;
    public AudioClip LandClip;
    public AudioClip HandSwipeClip;
    public AudioClip ProjectileClip;
    public AudioClip LaserChargeClip;
    public AudioClip LaserClip;

    private ObjectPool normalProjectilePool;
    private ObjectPool followingProjectilePool;
    private ObjectPool muzzleFlashPool;
    private ObjectPool laserBeamPool;

    public override void Start()
    {
        base.Start();

        Game.Instance.CameraFollow.Offset.y = 2f;

        normalProjectilePool = ObjectPoolManager.GetPool(NormalProjectile);
        followingProjectilePool = ObjectPoolManager.GetPool(FollowingProjectile);
        muzzleFlashPool = ObjectPoolManager.GetPool(MuzzleFlash);
        laserBeamPool = ObjectPoolManager.GetPool(LaserBeam);


        Health.Hurt += () =>
        {
            SmallGuyFlashSprite.DoFlash();
        };

        Health.Death += DeathStart;
    }

    /// <summary>
    /// Faces the small figure toward the player on every physics step. flipX is true when the
    /// player is to its right.
    /// </summary>
    void FixedUpdate()
    {
        if (player == null)
            return;
        SmallGuyGraphic.flipX = SmallGuyGraphic.transform.position.x < player.transform.position.x;
    }

    void DeathStart()
    {
        // Stops the current phase, attack and any nested Teleport or Dive so that Death runs
        // alone.
        StopAllCoroutines();
        StartCoroutine(Death());
    }

    public override IEnumerator Sequence()
    {
        // Phase1 begins only after the base sequence has finished.
        yield return base.Sequence();
        yield return Phase1();
    }

    IEnumerator Idle(float duration = 2f)
    {
        yield return Timeline.WaitForSeconds(duration);
    }

    IEnumerator Teleport(Vector3 position)
    {
        SoundManager.PlayAtPosition(SmallGuy.transform.position, TeleportStartClip, 1f);

        // The position jumps between the two 0.2 s halves, so each teleport takes 0.4 s in total.
        SmallGuy.SetTrigger("Teleport Start");
        yield return Timeline.WaitForSeconds(0.2f);
        SmallGuy.transform.position = position;
        SoundManager.PlayAtPosition(SmallGuy.transform.position, TeleportEndClip, 1f);
        SmallGuy.SetTrigger("Teleport End");
        yield return Timeline.WaitForSeconds(0.2f);
    }

    IEnumerator Dive()
    {
        SmallGuy.SetTrigger("Dive");
        yield return Timeline.WaitForSeconds(0.33f);
        SoundManager.PlayAtPosition(SmallGuy.transform.position, DiveClip, 1f);

        // No ground hit leaves groundHit.point at zero, so the dive falls to world height 0.
        var groundHit = Physics2D.Raycast(SmallGuy.transform.position, Vector2.down, 100f, GroundMask);

        while (SmallGuy.transform.position.y > groundHit.point.y)
        {
            yield return new WaitForFixedUpdate();
            // Falls at DiveSpeed units per second. From 10 units above the ground at a speed of
            // 30, that takes about 0.33 s before the snap below.
            SmallGuy.transform.position += Vector3.down * DiveSpeed * Timeline.fixedDeltaTime;
        }

        SmallGuy.transform.position = groundHit.point;
        SmallGuy.SetTrigger("Land");
        SoundManager.PlayAtPosition(SmallGuy.transform.position, LandClip, 1f);
    }

    IEnumerator TeleportDive(int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (player == null)
                break;

            // Appears at the player's x, 4 units above the player but never higher than 6. A
            // player at y 3 gives 6, and a player at y 1 gives 5.
            var p = new Vector3(player.transform.position.x, Mathf.Min(6, player.transform.position.y + 4), 0);

            yield return Teleport(p);
            yield return Dive();
            yield return Timeline.WaitForSeconds(0.4f);
        }
    }

    IEnumerator ShootFollowing(int count, float interval = 0.3f)
    {
        // Chooses x −8 or x 8 at height 4, each with even odds.
        yield return Teleport((Random.value < 0.5f ? Vector3.left * 8f : Vector3.right * 8f) + Vector3.up * 4f);
        for (int i = 0; i < count; i++)
        {
            if (player == null)
                break;

            SmallGuy.SetTrigger("Shoot");
            // Aims from a point one unit above the figure, and the shot spawns one unit along that
            // aim.
            var delta = player.transform.position - (SmallGuy.transform.position + Vector3.up);
            var position = SmallGuy.transform.position + Vector3.up + delta.normalized;
            var rotation = Quaternion.LookRotation(delta.normalized);

            muzzleFlashPool.Instantiate(position, rotation);
            var fp = followingProjectilePool.Instantiate(position, rotation).GetComponent<FollowingProjectile>();
            fp.Launch();

            yield return Timeline.WaitForSeconds(interval);
        }

        yield return Dive();
    }

    ProjectilePoolObject ShootNormal(Vector3 direction)
    {
        // Every caller passes a unit vector, so shots spawn one unit out and each gets the same
        // push of ProjectileForce, 500.
        var position = SmallGuy.transform.position + Vector3.up + direction;
        var rotation = Quaternion.LookRotation(direction);

        muzzleFlashPool.Instantiate(position, rotation);

        SoundManager.PlayAtPosition(SmallGuy.transform.position, ProjectileClip, 1f);

        var p = (ProjectilePoolObject)normalProjectilePool.Instantiate(position, rotation);
        p.GetComponent<Rigidbody2D>().AddForce(direction * ProjectileForce);
        return p;
    }

    PoolObject ShootLaser(Vector3 direction)
    {
        var position = SmallGuy.transform.position + Vector3.up + direction;
        var rotation = Quaternion.LookRotation(direction);

        SoundManager.PlayAtPosition(SmallGuy.transform.position, LaserClip, 1f);

        muzzleFlashPool.Instantiate(position, rotation);

        return laserBeamPool.Instantiate(position, rotation);
    }

    IEnumerator FallShoot()
    {
        // d is the firing direction. The figure appears on the opposite side, for example at x −8
        // and y 5 when firing right, so its shots cross the arena.
        var d = Random.value < 0.5f ? Vector3.left : Vector3.right;
        yield return Teleport(-d * 8f + Vector3.up * 5f);
        yield return Timeline.WaitForSeconds(0.33f);

        var groundHit = Physics2D.Raycast(SmallGuy.transform.position, Vector2.down, 100f, GroundMask);

        var timer = 0f;

        while (SmallGuy.transform.position.y > groundHit.point.y)
        {
            yield return new WaitForFixedUpdate();
            timer += Timeline.fixedDeltaTime;

            // Subtracting the interval instead of resetting to zero keeps the rate at one shot per
            // 0.1 s even when fixed steps don't divide it evenly. A fall from 5 to a ground at 0
            // takes 1 s and fires about 10 shots.
            if (timer >= FallShootInterval)
            {
                SmallGuy.SetTrigger("Shoot");
                timer -= FallShootInterval;
                ShootNormal(d);
            }

            SmallGuy.transform.position += Vector3.down * FallSpeed * Timeline.fixedDeltaTime;
        }

        SmallGuy.transform.position = groundHit.point;
        SmallGuy.SetTrigger("Land");

    }

    /// <summary>
    /// Each interval fires one shot per arm, evenly spaced around a circle, and the whole pattern
    /// turns over time. The defaults of 5 s, 0.2 s and 3 arms give about 25 volleys, or 75
    /// projectiles.
    /// </summary>
    IEnumerator BulletHell(float time = 5f, float interval = 0.2f, int arms = 3)
    {
        yield return Teleport(Vector3.up * 6);
        SmallGuy.SetTrigger("Summon");

        float timer = 0, shootTimer = 0f;

        while (timer < time)
        {
            yield return new WaitForFixedUpdate();
            timer += Timeline.fixedDeltaTime;
            shootTimer += Timeline.fixedDeltaTime;

            if (shootTimer >= interval)
            {
                shootTimer -= interval;
                for (int i = 0; i < arms; i++)
                {
                    // With 3 arms, the base angles are 0, 2.09 and 4.19 radians.
                    var ang = 2f * Mathf.PI * i / arms;

                    // Adds a rotation of 3 radians per second plus a slow wobble of at most 0.1
                    // radians. Because both come from Timeline.time, successive volleys sweep like
                    // a spiral.
                    ang += Timeline.time * 3f + Mathf.Sin(Timeline.time * 0.3f) * 0.1f;
                    var pos = new Vector3(Mathf.Cos(ang), Mathf.Sin(ang));

                    ShootNormal(pos);
                }
            }
        }

        yield return Dive();
    }

    IEnumerator Laser(int count = 5)
    {
        if (player == null)
            yield break;

        var d = Random.value < 0.5f ? Vector3.left : Vector3.right;

        // Appears 8 units away on the side opposite the firing direction, at the player's current
        // height.
        yield return Teleport(-d * 8f + Vector3.up * player.transform.position.y);


        SmallGuy.SetTrigger("Laser");
        SoundManager.PlayAtPosition(SmallGuy.transform.position, LaserChargeClip, 1f);

        var timer = 0f;
        var flashTimer = 0f;
        var flashInterval = 0.6f;

        // A 1.4 s charge-up during which the figure eases toward the player's height.
        while (timer < 1.4f)
        {
            if (player == null)
                yield break;

            timer += Timeline.fixedDeltaTime;
            flashTimer += Timeline.fixedDeltaTime;
            SmallGuy.transform.position = Vector3.Lerp(SmallGuy.transform.position,
                new Vector3(SmallGuy.transform.position.x, player.transform.position.y), Timeline.fixedDeltaTime * 3f);

            if (flashTimer > flashInterval)
            {
                flashTimer -= flashInterval;
                // The interval halves after each shake, so shakes land at about 0.6, 0.9, 1.05 and
                // 1.125 s. Their strength is (1 − new interval) × 10, which gives 7, 8.5, 9.25 and
                // so on.
                flashInterval *= 0.5f;

                CameraShake.Shake((1f - flashInterval) * 10f);
            }

            yield return new WaitForFixedUpdate();
        }

        SmallGuyFlashSprite.DoFlash();

        yield return Timeline.WaitForSeconds(0.2f);

        for (int i = 0; i < count; i++)
        {
            CameraKick.Kick(d * 2f);

            // Turns each beam a random amount of up to 3 degrees either way around z.
            var p = Quaternion.Euler(0f, 0f, (Random.value * 2f - 1f) * 3f) * d;
            ShootLaser(p);

            yield return Timeline.WaitForSeconds(0.1f);
        }

        yield return Dive();
    }

    IEnumerator Phase1()
    {
        yield return Timeline.WaitForSeconds(3f);
        yield return TeleportDive(1);
        MusicManager.CrossFade(Phase1Music, true);
        yield return Timeline.WaitForSeconds(2f);
        HealthBar.Visible = true;
        yield return TeleportDive(3);

        var random = new XRandom();

        var actions = new List<Func<IEnumerator>> {
          () => TeleportDive(3),
          () => Laser(5),
          () => ShootFollowing(5, 0.3f),
          () => TeleportDive(1),
          () => FallShoot(),
          () => BulletHell()
        };

        Func<IEnumerator> lastAction = null;

        while (Health.IsAlive)
        {
            // lastAction holds the delegate picked in the previous round and is used as the
            // exclusion test. Each lambda in the list is a fixed delegate instance, so the
            // reference comparison works.
            var action = random.Item(actions, null, d => d != lastAction);
            lastAction = action;
            yield return action();
            yield return Idle(2f);
            // Checked only after an attack and its pause have both finished, so heavy damage never
            // cuts an attack short.
            if (Health.Value <= Health.Max / 2f)
            {
                //phase 2
                break;
            }
        }

        yield return Phase2();
    }

    IEnumerator SwipeL()
    {
        yield return Teleport(Vector3.up * 6);
        SmallGuy.SetTrigger("Hide");
        yield return Timeline.WaitForSeconds(.5f);
        BigGuy.SetTrigger("SwipeL");
        yield return Timeline.WaitForSeconds(1f);
        SoundManager.PlayAtPosition(HandLeft.position, HandSwipeClip, 1);
        yield return Timeline.WaitForSeconds(2.5f);
        yield return Dive();
    }

    IEnumerator SwipeR()
    {
        yield return Teleport(Vector3.up * 6);
        SmallGuy.SetTrigger("Hide");
        yield return Timeline.WaitForSeconds(.5f);
        BigGuy.SetTrigger("SwipeR");
        yield return Timeline.WaitForSeconds(1f);
        SoundManager.PlayAtPosition(HandRight.position, HandSwipeClip, 1f);
        yield return Timeline.WaitForSeconds(3f);
        yield return Dive();
    }

    IEnumerator Phase2()
    {
        SmallGuy.SetTrigger("Hide");
        MusicManager.CrossFade(Phase2Music, true);
        yield return Teleport(Vector3.up * 6);
        yield return Timeline.WaitForSeconds(1f);
        // Explodes each Phase2Explosions piece and then deactivates it.
        yield return ExplodeAndDestroy(Phase2Explosions, .2f);

        BigGuy.SetTrigger("Enter");
        yield return Timeline.WaitForSeconds(2f);
        yield return Dive();
        yield return Idle(2f);

        var random = new XRandom();

        var bigActions = new List<Func<IEnumerator>>{
          () => SwipeL(),
          () => SwipeR()
        };

        var smallActions = new List<Func<IEnumerator>>{
          () => TeleportDive(5),
          () => ShootFollowing(8, 0.1f),
          () => FallShoot(),
          () => BulletHell()
        };

        Func<IEnumerator> lastAction = null;

        var count = 0;

        while (Health.IsAlive)
        {
            // count starts at 0, so rounds 0, 4, 8 and so on draw a swipe and every other round
            // draws a small attack. The exclusion only matters when the previous pick came from
            // the same list.
            var action = random.Item(count % 4 == 0 ? bigActions : smallActions, null, d => d != lastAction);
            lastAction = action;
            yield return action();
            yield return Idle(1.5f);


            if (!Health.IsAlive)
                break;

            count++;
        }

        yield return null;
    }

    IEnumerator Death()
    {
        // The small figure is hidden right away, before the long explosion chains begin.
        SmallGuy.gameObject.SetActive(false);
        yield return ExplodeAndDestroy(BigGuyExplosions, 0.2f);
        yield return ExplodeAndDestroy(LevelExplosions, 0.2f);
        yield return Escape();
    }

    IEnumerator Escape()
    {
        HealthBar.Visible = false;

        var timer = 0f;

        while (timer < 2f)
        {
            yield return new WaitForFixedUpdate();
            timer += Timeline.fixedDeltaTime;

            // Lowers the ladder at 3.5 units per second for 2 s, a total of about 7 units.
            Ladder.position += Vector3.down * 3.5f * Timeline.fixedDeltaTime;
        }

        // The lava keeps rising until the exit trigger reports Triggered.
        while (!ExitTrigger.Triggered)
        {
            yield return new WaitForFixedUpdate();
            Lava.transform.position += Vector3.up * LavaRaiseSpeed * Timeline.fixedDeltaTime;
        }

        // Pulls the player with a force proportional to the remaining offset until the player is
        // within 0.1 units. At 2 units away with dt 0.02, the force is 2 × 10000 × 0.02 = 400.
        while (Vector3.Distance(ExitTrigger.transform.position, player.Center) > 0.1f)
        {
            yield return new WaitForFixedUpdate();
            player.JumpAction.TorqueEffect.AddTorque(Timeline.fixedDeltaTime * 30);
            player.Rigidbody2D.AddForce((ExitTrigger.transform.position - player.Center) * 10000f * Timeline.fixedDeltaTime);
        }

        Game.Instance.CameraFollow.Follow = ExitTrigger.transform;

        Player.Instance.AnimatorEffects.SetTrigger("Exit");
        Player.Instance.OnExitLevel();

        FindObjectOfType<CampaignLevel>().UpdateObjectives();

        StoreManager.Load("Save", (s, e) =>
        {
            var save = (Save)s;
            var levelData = save.GetOrCreateSaveData("Inferno Boss");
            // Cleared is set only after this check, so the stat and the achievement are posted on
            // the first clear alone.
            if (!levelData.Cleared)
            {
                Game.Instance.Platform.PostStat("stat_beat_the_game", 1);
                Game.Instance.Platform.UnlockAchievement("beat_the_game");
            }
            levelData.Cleared = true;
        });

        yield return Timeline.WaitForSeconds(2f);

        yield return Game.Instance.FadeThenLoadScene("Outro");
    }

    /// <summary>
    /// Each source gets three explosions within 2 units of it, parented to this boss, with a random
    /// wait of up to delay after each one. The source is then deactivated, so with a delay of 0.2
    /// each source takes at most 0.6 s.
    /// </summary>
    IEnumerator ExplodeAndDestroy(Transform[] sources, float delay)
    {
        var pool = ObjectPoolManager.GetPool(BossExplosion);

        foreach (var t in sources)
        {
            for (int i = 0; i < 3; i++)
            {
                pool.Instantiate(t.position + (Vector3)Random.insideUnitCircle * 2f, Quaternion.identity, transform);
                yield return Timeline.WaitForSeconds(Random.value * delay);
            }

            t.gameObject.SetActive(false);
        }
    }
}
