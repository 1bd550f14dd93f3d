/*
 * Spawns Count enemies one at a time, each at its own random spawn point, waiting Delay after
 * each. With Center set, points are limited to within one unit of x = 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnSingle : EnemySpawner
{
    public int Count = 1;
    public float Delay = 0.1f;
    public PoolObject Prefab;
    public bool Center;

    private ObjectPool objectPool;

    public override int GetNumberOfSpawns()
    {
        return Count;
    }

    public override void Initialize()
    {
        // This must run before Spawn, which instantiates from this pool.
        objectPool = ObjectPoolManager.GetPool(Prefab);
    }

    public override IEnumerable Spawn()
    {
        for (int i = 0; i < Count; i++)
        {
            // A new point is drawn on each pass, so two enemies can land on the same point or on
            // different ones.
            SpawnPoint spawnPoint;

            if (Center)
            {
                spawnPoint = Group.RogueliteLevel.RandomSpawnPoint((d) => Mathf.Abs(d.transform.position.x) < 1f);
            }
            else
            {
                spawnPoint = Group.RogueliteLevel.RandomSpawnPoint();
            }
            
            yield return objectPool.Instantiate(spawnPoint.transform.position, Prefab.transform.rotation);

            yield return new WaitForSeconds(Delay);
        }
    }

    public override List<PoolObject> GetPoolObjects()
    {
        var l = new List<PoolObject>();
        l.Add(Prefab);
        return l;
    }
}
