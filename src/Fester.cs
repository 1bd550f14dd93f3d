/*
 * Drives an enemy that wanders above the player and, when its cooldown is ready, fires
 * ProjectileRoundCount rings of ProjectileCount projectiles. After the base fade-in, each loop
 * picks a random nearby point. It moves there only while the cooldown is not ready, waits for the
 * cooldown, fires the volley, then resets it. Alternate rounds are rotated by half a step so
 * successive rings interleave. There is no charge swell; each round is preceded by
 * ProjectileRoundInterval instead.
 */
using System.Collections;
using UnityEngine;

public class Fester : Enemy {
    public float Acceleration = 500;
    public float RandomRadius = 5;
    public float MaxHeight = 20;

    public Interval ShootCooldown;
    public int ProjectileRoundCount = 5;
    public int ProjectileCount = 6;
    public float ProjectileRoundInterval = .33f;
    public float ProjectileForce = 600;
    public float StartDistance = 1.5f;
    public ProjectilePoolObject ProjectilePrefab;

    public AudioClip ShootClip;

    IEnumerator Shoot() {
        var projectileOP = ObjectPoolManager.GetPool(ProjectilePrefab);

        for(int i = 0; i < ProjectileRoundCount; i++) {
            // The wait comes before each round, including the first, so the volley starts after
            // one interval.
            yield return Timeline.WaitForSeconds(ProjectileRoundInterval);
            SoundManager.PlayAtPosition(transform.position, ShootClip);
            FlashSprite.DoFlash();
            for(int j = 0; j < ProjectileCount; j++) {
                // Odd rounds add half a step. With ProjectileCount 6 (60° steps), even rounds fire
                // at 30°, 90°, … and odd rounds at 60°, 120°, …, filling the gaps of the previous
                // ring.
                var angle = (.5f + j + (i % 2) / 2f) / ProjectileCount * Mathf.PI * 2;
                var direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

                var projectile = projectileOP.Instantiate(transform.position +
                    (Vector3)direction.normalized * StartDistance,
                    Quaternion.LookRotation(direction.normalized, Vector3.right), null)
                    as ProjectilePoolObject;

                projectile.Rigidbody2D.AddForce(direction.normalized * ProjectileForce);
            }
        }
        yield return null;
    }

    public override IEnumerator AI() {
        yield return base.AI();
        while(Health.IsAlive) {
            var pos = transform.position + RandomRadius * (Vector3)Random.insideUnitCircle;

            if(Player.Instance == null) {
                break;
            }

            // When the cooldown is already ready, the move is skipped and the enemy fires from
            // where it is.
            if(!ShootCooldown.Ready) {
                pos.x = Mathf.Clamp(pos.x, -12f, 12f);
                // The lower bound is 3 above the player, capped at MaxHeight. With MaxHeight 20
                // and the player at y 4, the point's y stays between 7 and 20.
                pos.y = Mathf.Clamp(pos.y, Mathf.Min(MaxHeight, Player.Instance.transform.position.y + 3), MaxHeight);

                yield return MoveTo(pos, Acceleration);
            }
            while(!ShootCooldown.Ready) {
                // Polls once per frame until the cooldown is ready.
                yield return new WaitForEndOfFrame();
            }

            yield return Shoot();

            // The reset comes after the whole volley, so the cooldown counts from the last round.
            ShootCooldown.Reset();
        }
    }
}
