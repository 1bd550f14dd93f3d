/*
 * Pairs a planned spawn position with the pool for its enemy, looked up at construction.
 */
using UnityEngine;

public class SpawnPositionEnemy
{
	public ObjectPool EnemyPool;
	public Vector3 Position;

	public SpawnPositionEnemy(Enemy enemy, Vector3 position)
	{
		this.EnemyPool = ObjectPoolManager.GetPool(enemy);
		this.Position = position;
	}
}
