/*
 * Base spawner whose virtual methods return empty defaults. Subclasses override them to count,
 * pool and yield the spawns for their SpawnGroup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public SpawnGroup Group;

    public virtual IEnumerable Spawn()
    {
        return null;
    }

    public virtual int GetNumberOfSpawns()
    {
        return 0;
    }

    public virtual List<PoolObject> GetPoolObjects()
    {
        return null;
    }

    public virtual void Initialize()
    {

    }
}
