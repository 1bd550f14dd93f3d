/*
 * Drives a spinning enemy that fires one projectile from each ProjectileOrigins transform every
 * ShootInterval. FixedUpdate eases the spin up to SpinSpeed. After the fade-in, AI loops while
 * alive and skips steps that are stunned or have no target.
 */
using System.Collections;
using UnityEngine;

public class RotatingShooter : Enemy {

    public ProjectilePoolObject ProjectilePrefab;
    public Transform[] ProjectileOrigins;
    public float ShootInterval = .3f;

    public float SpinSpeed = 300;
    float spinSpeed;

    public float ProjectileForce = 700;

    public override void FixedUpdate() {
        base.FixedUpdate();
        // spinSpeed starts at 0, so the spin accelerates toward SpinSpeed.
        spinSpeed = Mathf.Lerp(spinSpeed, SpinSpeed, Timeline.fixedDeltaTime * 3);
        GraphicRoot.Rotate(0, 0, spinSpeed * Timeline.fixedDeltaTime);
    }

    public override IEnumerator AI() {
        yield return base.AI();
        var projectileOP = ObjectPoolManager.GetPool(ProjectilePrefab);
        while(Health.IsAlive) {
            yield return new WaitForFixedUpdate();
            if(Stun.IsStunned || Target == null) {
                continue;
            }
            // The interval is waited before every volley, on top of the physics-step wait above,
            // so volleys are slightly more than ShootInterval apart. Stun is only checked before
            // this wait.
            yield return Timeline.WaitForSeconds(ShootInterval);
            foreach(var projectileOrigin in ProjectileOrigins) {
                var projectile = projectileOP.Instantiate(
                    projectileOrigin.position,
                    projectileOrigin.rotation, null);

                // Force is applied along each origin's forward axis at fire time.
                projectile.GetComponent<Rigidbody2D>().AddForce(projectileOrigin.forward * ProjectileForce);
            }
        }
    }
}
