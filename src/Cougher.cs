/*
 * Drives an enemy that wanders within a fixed height band and fires a shotgun-like fan of pellets
 * from Source. After the base fade-in, each loop picks a random nearby point. It moves there only
 * while the cooldown is not ready, waits until the cooldown is ready, shoots, then resets the
 * cooldown. Shoot plays the charge swell and waits its length, then flashes and plays the shoot
 * swell and sound. It then spawns all Pellets projectiles in the same frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

public class Cougher : Enemy {
    [Header("Movement")]
    public float Acceleration = 500;
    public float RandomRadius = 5;
    public float MinHeight = 10;
    public float MaxHeight = 20;
    public Swell SwellCharge;
    public Swell SwellShoot;

    [Header("Shooting")]
    public Transform Source;
    public Interval ShootCooldown;
    public ProjectilePoolObject ProjectilePrefab;
    public int Pellets = 10;
    public float Spread = 5;
    public float MinForce = 100;
    public float MaxForce = 2000;
    public float Cone = 20;

    [Header("Audio")]
    public AudioClip ShootClip;

    IEnumerator Shoot() {
        var projectileOP = ObjectPoolManager.GetPool(ProjectilePrefab);

        SwellCharge.DoSwell();
        yield return Timeline.WaitForSeconds(SwellCharge.Length);
        FlashSprite.DoFlash();
        SwellShoot.DoSwell();
        SoundManager.PlayAtPosition(transform.position, ShootClip);

        for(int i = 0; i < Pellets; i++) {
            // Pellet i is placed evenly across the cone starting at -Cone/2, plus random jitter
            // within ±Spread. With Pellets 10 and Cone 20, i = 0 gives -10° and i = 9 gives 8°, so
            // the fan ends one step short of +10°.
            var q = Quaternion.AngleAxis((i / (float)(Pellets) - .5f) * Cone + Random.Range(-Spread, Spread), Vector3.forward);
            // q is applied on top of Source's rotation, so the fan follows however Source is
            // aimed.
            var rigidbody2D = projectileOP.Instantiate(Source.transform.position, q * Source.transform.rotation, null).GetComponent<Rigidbody2D>();
            // Each pellet gets a random force magnitude between MinForce and MaxForce, so pellets
            // travel different distances. It also gets a random torque between -50 and 50 that
            // spins it.
            rigidbody2D.AddForce(q * Source.transform.rotation * Vector3.forward * Random.Range(MinForce, MaxForce));
            rigidbody2D.AddTorque((Random.value * 100) - 50);

            // Damage from a pellet is attributed to this enemy's GameObject when the pellet
            // carries a Damage component.
            var damage = rigidbody2D.GetComponent<Damage>();
            if(damage != null) {
                damage.Source = this.gameObject;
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

            // When the cooldown is already ready, the move is skipped and the enemy shoots from
            // where it stands. The height band here is fixed at MinHeight to MaxHeight and does
            // not depend on the player.
            if(!ShootCooldown.Ready) {
                pos.x = Mathf.Clamp(pos.x, -12f, 12f);
                pos.y = Mathf.Clamp(pos.y, MinHeight, MaxHeight);

                yield return MoveTo(pos, Acceleration);
            }
            while(!ShootCooldown.Ready) {
                // Polls once per frame rather than once per physics step.
                yield return new WaitForEndOfFrame();
            }

            yield return Shoot();

            ShootCooldown.Reset();
        }
    }
}
