using UnityEngine;

/// <summary>
/// Component form of a pool: spawns Prefab through its ObjectPoolManager pool, looked up when
/// needed.
/// </summary>
public class ObjectPoolClient : MonoBehaviour
{
	public PoolObject Prefab;

	public PoolObject Instantiate(Vector3 position, Quaternion rotation, Transform parent = null)
	{
		return ObjectPoolManager.GetPool(Prefab).Instantiate(position, rotation, parent);
	}
}
