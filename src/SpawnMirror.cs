/*
 * Spawns enemies in pairs mirrored across x = 0. Each round picks a spawn point left of x = -1,
 * yields one enemy there and one at the negated x, then waits Delay. GetNumberOfSpawns counts both
 * halves, so Count 3 gives 6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnMirror : EnemySpawner
{
    public int Count = 1;
    public float Delay = 0.1f;
    public PoolObject Prefab;

    private ObjectPool objectPool;

    public override void Initialize()
    {
        // This must run before Spawn, which instantiates from this pool.
        objectPool = ObjectPoolManager.GetPool(Prefab);
    }

    public override int GetNumberOfSpawns()
    {
        return Count * 2;
    }

    public override IEnumerable Spawn()
    {
        for (int i = 0; i < Count; i++)
        {
            // A point at x = -4 yields a twin at x = 4 at the same height.
            var spawnPoint = Group.RogueliteLevel.RandomSpawnPoint((d) => d.transform.position.x < -1f);

            yield return objectPool.Instantiate(spawnPoint.transform.position, Prefab.transform.rotation);
            yield return objectPool.Instantiate(new Vector3(-spawnPoint.transform.position.x, spawnPoint.transform.position.y, spawnPoint.transform.position.z), Prefab.transform.rotation);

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
