/*
 * Gathers the EnemySpawner children of one object so a level can filter, count and run them
 * together. Initialize collects the children and must run before InitializeSpawners,
 * GetNumberOfSpawns and Spawn. Match and CanSpawn decide availability by level index, wave and
 * loop. Spawn chains each child's yielded objects in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnGroup : MonoBehaviour
{
    [Header("Availability")]
    public int StartIndex;
    public int EndIndex = 999;
    public int StartWave;
    public int EndWave = 999;
    public bool OncePerWave;

    [Header("Cost")]
    public int Cost = 1;

    public float Delay = 0.25f;
    public bool NonSequential = true;

    public RogueliteLevel RogueliteLevel;

    public int SpawnedDuringWaveCount;

    [NonSerialized]
    public EnemySpawner[] Spawners;

    public void Initialize()
    {
        Spawners = GetComponentsInChildren<EnemySpawner>();
    }

    public void InitializeSpawners()
    {
        foreach (var spawner in Spawners)
        {
            spawner.Initialize();
        }
    }

    public bool CanSpawn
    {
        get
        {
            return !OncePerWave || SpawnedDuringWaveCount == 0;
        }
    }

    public int GetNumberOfSpawns()
    {
        var n = 0;
        foreach (var spawner in Spawners)
        {
            n += spawner.GetNumberOfSpawns();
        }
        return n;
    }

    public IEnumerable Spawn()
    {
        // The count rises when enumeration begins, not when Spawn is called. CanSpawn reads it to
        // block OncePerWave groups until OnSectionStart clears it.
        SpawnedDuringWaveCount++;

        foreach (var spawner in Spawners)
        {
            foreach (var o in spawner.Spawn())
            {
                yield return o;
            }
        }
    }

    public bool Match(int index, int loop, int wave)
    {
        // Any loop above zero matches every group, so index 1000 on loop 1 matches despite
        // EndIndex 999.
        return (index >= StartIndex && index <= EndIndex && wave >= StartWave && wave <= EndWave) || loop > 0;
    }

    public void OnSectionStart()
    {
        SpawnedDuringWaveCount = 0;
    }
}
