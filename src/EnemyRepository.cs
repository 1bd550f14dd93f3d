/*
 * Asset holding a string-keyed dictionary of Enemy entries, serialized through Odin.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy Repository", menuName = "Storage/EnemyRepository", order = 0)]
public class EnemyRepository : SerializedScriptableObject
{
	public Dictionary<string, Enemy> Enemies;
}
