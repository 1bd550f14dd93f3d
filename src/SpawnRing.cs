/*
 * Spawns Count enemies evenly spaced on a circle of Radius around one random spawn point, waiting
 * Delay after each. A center enemy, if CenterPrefab is set, comes first. With Center set, the
 * point is chosen within one unit of x = 0. Each ring position is first pulled back in front of
 * any SpawnMask collider between it and the point, then clamped to the level bounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnRing : EnemySpawner
{
    public int Count = 6;
    public float Radius = 4f;
    public float Delay = 0.1f;
    public PoolObject Prefab;
    public PoolObject CenterPrefab;
    public bool Center;
    public LayerMask SpawnMask;

    private ObjectPool objectPool;
    private ObjectPool centerObjectPool;

    /// <summary>
    /// Only ring enemies are counted, not the center one.
    /// </summary>
    public override int GetNumberOfSpawns()
    {
        return Count;
    }

    public override void Initialize()
    {
        objectPool = ObjectPoolManager.GetPool(Prefab);
        if (CenterPrefab != null)
        {
            centerObjectPool = ObjectPoolManager.GetPool(CenterPrefab);
        }
    }

    public override IEnumerable Spawn()
    {
        SpawnPoint spawnPoint;

        if (Center)
        {
            spawnPoint = Group.RogueliteLevel.RandomSpawnPoint((d) => Mathf.Abs(d.transform.position.x) < 1f);
        } else
        {
            spawnPoint = Group.RogueliteLevel.RandomSpawnPoint();
        }

        if (CenterPrefab != null)
        {
            yield return centerObjectPool.Instantiate(spawnPoint.transform.position, CenterPrefab.transform.rotation);
            yield return new WaitForSeconds(Delay);
        }

        var levelBounds = Group.RogueliteLevel.Bounds.Level;
        for (int i = 0; i < Count; i++)
        {
            // Count 6 spaces them 60 degrees apart, starting at angle 0, directly to the right of
            // the point.
            var angle = i / (float)Count * Mathf.PI * 2;
            var position = new Vector3(
                Mathf.Cos(angle) * Radius + spawnPoint.transform.position.x,
                Mathf.Sin(angle) * Radius + spawnPoint.transform.position.y,
                spawnPoint.transform.position.z
            );

            var dir = (Vector2)(position - spawnPoint.transform.position);
            // The ray reaches half a unit past the ring, so a collider just beyond it also counts.
            // On a hit, the enemy is placed one unit back from the hit point toward the center.
            var hit = Physics2D.Raycast(spawnPoint.transform.position, dir.normalized, dir.magnitude + 0.5f, SpawnMask);
            if (hit.collider != null)
            {
                position = hit.point - dir.normalized;
            }

            // x keeps a one-unit margin inside each side; y may reach up to one unit above the top
            // bound.
            position.x = Mathf.Clamp(position.x, levelBounds.min.x + 1f, levelBounds.max.x - 1f);
            position.y = Mathf.Clamp(position.y, levelBounds.min.y, levelBounds.max.y + 1f);

            yield return objectPool.Instantiate(position, Prefab.transform.rotation);

            yield return new WaitForSeconds(Delay);
        }
    }

    public override List<PoolObject> GetPoolObjects()
    {
        var l = new List<PoolObject>();
        l.Add(Prefab);
        l.Add(CenterPrefab);
        return l;
    }
}
