/*
 * Enemy that loops while alive. It drifts to a random point near itself, summons a ring of
 * projectiles and launches them together, then teleports past its target. Waits run on the
 * Timeline clock, and projectile spawning is held back while the wizard is stunned.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Wizard : Enemy
{
    public float Acceleration = 1000;
    public float RandomRadius = 5;
    
    public FollowingProjectile ProjectilePrefab;
    public PoolObject TeleportEffect;
    public int ProjectileCount = 6;
    
    public float ProjectileInterval = 0.15f;
    public float StartDistance = 1.5f;
    
    public float TeleportWait = 1;
    
    IEnumerator Shoot()
    {
        ObjectPool projectileOP = ObjectPoolManager.GetPool(ProjectilePrefab);

        // Play startup animation
        Animator.SetTrigger("StartSummon");
        
        yield return Timeline.WaitForSeconds(1.0f);
        
        List<FollowingProjectile> projectiles = new List<FollowingProjectile>();
        for (int i = 0; i < ProjectileCount; i++)
        {
            // When stunned, the next projectile waits for the remaining stun time on top of the
            // normal interval.
            if (Stun.IsStunned) yield return Timeline.WaitForSeconds(Stun.TimeLeft);
            yield return Timeline.WaitForSeconds(ProjectileInterval);
            FlashSprite.DoFlash();
            
            // The half-step offset places projectiles between the axes. With 6 projectiles, the
            // angles are 30°, 90°, 150°, 210°, 270° and 330°.
            float angle = ((0.5f + i) / ProjectileCount) * Mathf.PI * 2;
            Vector2 direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            
            var projectile = projectileOP.Instantiate(transform.position + (Vector3)direction.normalized * StartDistance, Quaternion.LookRotation(direction.normalized, Vector3.right)) as FollowingProjectile;
            projectiles.Add(projectile);
        }
        
        yield return Timeline.WaitForSeconds(ProjectileInterval);
        FlashSprite.DoFlash();
        
        // All projectiles are launched in one step, after the last one spawns and the wizard
        // flashes.
        projectiles.ForEach(d => d.Launch());
        
        yield return Timeline.WaitForSeconds(1.0f);
        
        // Play ending animation
        Animator.SetTrigger("StopSummon");
        yield return null;
    }
    
    IEnumerator Teleport()
    {
        if (Target == null) yield break;

        ObjectPool teleportOP = ObjectPoolManager.GetPool(TeleportEffect);
        
        // The destination is one unit beyond the target, on the line from the wizard through it,
        // so the wizard lands on the far side.
        Vector3 offset = Target.position - transform.position;
        
        Vector3 destination = Target.position + offset.normalized;
        
        // The destination is fixed before this wait, so target movement during TeleportWait is not
        // followed.
        yield return Timeline.WaitForSeconds(TeleportWait);
        
        FlashSprite.DoFlash();
        teleportOP.Instantiate(transform.position, TeleportEffect.transform.rotation);
        
        transform.position = destination;
        teleportOP.Instantiate(transform.position, TeleportEffect.transform.rotation);
        yield return null;
    }
    
    public override IEnumerator AI()
    {
        yield return base.AI();
        
        while (Health.IsAlive)
        {
            Vector3 destination = transform.position + RandomRadius * (Vector3)UnityEngine.Random.insideUnitCircle;
            yield return MoveTo(destination, Acceleration, 3f);

            yield return Shoot();
            yield return Teleport();
        }
    }
}
