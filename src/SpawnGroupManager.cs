/*
 * Collects the enabled spawn groups under it and creates one pool for each distinct pooled object
 * their spawners use. It also passes level assignment, wave matching and section-start calls on to
 * the groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

public class SpawnGroupManager : MonoBehaviour
{
	[NonSerialized]
	public List<SpawnGroup> SpawnGroups;

	void Awake()
	{
		this.SpawnGroups = GetComponentsInChildren<SpawnGroup>().Where(g => g.enabled).ToList();
		
		List<PoolObject> poolObjects = new List<PoolObject>();

		foreach(var spawnGroup in this.SpawnGroups)
		{
			spawnGroup.Initialize();

			foreach(var spawner in spawnGroup.Spawners)
			{
				foreach(var poolObject in spawner.GetPoolObjects())
				{
					// Nulls and repeats are skipped, so each object gets exactly one pool.
					if(poolObject != null && !poolObjects.Contains(poolObject))
					{	
						poolObjects.Add(poolObject);
					}
				}
			}
		}

		poolObjects.ForEach(o => ObjectPoolManager.CreatePool(o));

		// Runs only after every pool has been created.
		this.SpawnGroups.ForEach(d => d.InitializeSpawners());
	}

	public void Initalize(RogueliteLevel level)
	{
		this.SpawnGroups.ForEach(d => d.RogueliteLevel = level);
	}

	public List<SpawnGroup> GetMatchingGroups(int index, int loop, int wave)
	{
		return this.SpawnGroups.Where(g => g.Match(index, loop, wave)).ToList();
	}

	public void OnSectionStart()
	{
		this.SpawnGroups.ForEach(d => d.OnSectionStart());
	}
}
