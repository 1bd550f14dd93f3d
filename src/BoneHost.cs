/*
 * Drives an enemy that drifts to random points above the player and fires rings of projectiles
 * spaced evenly around itself. AI runs the base fade-in first. It then loops: pick a random nearby
 * point, clamp it, move there, wait for the shoot cooldown, run Shoot, and reset the cooldown.
 * Shoot plays a charge swell and waits its length, then fires ProjectileRoundCount rounds of
 * ProjectileCount projectiles each, with ProjectileRoundInterval between rounds. The loop ends
 * when health runs out or no player exists.
 */
using System.Collections;
using UnityEngine;

public class BoneHost : Enemy {
    public float Acceleration = 500;
    public float RandomRadius = 5;
    public float MaxHeight = 20;

    public Interval ShootCooldown;
    public int ProjectileRoundCount = 3;
    public int ProjectileCount = 4;
    public float ProjectileRoundInterval = .15f;
    public float ProjectileForce = 350;
    public float StartDistance = 1.5f;
    public ProjectilePoolObject ProjectilePrefab;

    public AudioClip ShootClip;
    public Swell ChargeSwell;
    public Swell ShootSwell;

    IEnumerator Shoot() {
        var projectileOP = ObjectPoolManager.GetPool(ProjectilePrefab);

        ChargeSwell.DoSwell();
        yield return Timeline.WaitForSeconds(ChargeSwell.Length);
        for(int i = 0; i < ProjectileRoundCount; i++) {
            FlashSprite.DoFlash();
            ShootSwell.DoSwell();
            SoundManager.PlayAtPosition(transform.position, ShootClip);
            for(int j = 0; j < ProjectileCount; j++) {
                // The half-step offset keeps the ring off the axes. With ProjectileCount 4, j =
                // 0..3 gives (0.5, 1.5, 2.5, 3.5) / 4 of a full turn, which is 45°, 135°, 225° and
                // 315°.
                var angle = (.5f + j) / ProjectileCount * Mathf.PI * 2;
                var direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

                // Spawns StartDistance units out along the direction so projectiles start outside
                // the body. The result is cast to ProjectilePoolObject so its Rigidbody2D can be
                // pushed below.
                var projectile = projectileOP.Instantiate(transform.position +
                    (Vector3)direction.normalized * StartDistance,
                    Quaternion.LookRotation(direction.normalized, Vector3.right), null)
                    as ProjectilePoolObject;

                projectile.Rigidbody2D.AddForce(direction.normalized * ProjectileForce);
            }

            yield return Timeline.WaitForSeconds(ProjectileRoundInterval);
        }
        yield return null;
    }

    public override IEnumerator AI() {
        yield return base.AI();
        while(Health.IsAlive) {
            // The candidate point lies anywhere within RandomRadius of the current position.
            var pos = transform.position + RandomRadius * (Vector3)Random.insideUnitCircle;

            // Breaking ends the AI coroutine. The check comes before the clamp because the clamp
            // reads the player's position.
            if(Player.Instance == null) {
                break;
            }
            pos.x = Mathf.Clamp(pos.x, -12f, 12f);
            // The lower bound is 3 above the player, capped at MaxHeight so it never exceeds the
            // upper bound. With MaxHeight 20, a player at y 5 gives the range 8 to 20; a player at
            // y 25 pins the point to 20.
            pos.y = Mathf.Clamp(pos.y, Mathf.Min(MaxHeight, Player.Instance.transform.position.y + 3), MaxHeight);

            yield return MoveTo(pos, Acceleration);
            // Polls once per physics step until ShootCooldown reports ready.
            while(!ShootCooldown.Ready) {
                yield return new WaitForFixedUpdate();
            }

            yield return Shoot();

            // The reset happens after the whole volley, so the cooldown is measured from the end
            // of Shoot.
            ShootCooldown.Reset();
        }
    }
}
