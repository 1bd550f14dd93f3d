/*
 * When lava is hit, returns the object to its pool and spawns the destroy effect under the same
 * parent; an object that is not pooled is destroyed outright.
 */
using UnityEngine;

public class DestroyOnHitLava : MonoBehaviour
{
	public PoolObject DestroyEffect;

	PoolObject poolObject;
	ObjectPool destroyEffectPool;

	void Start()
    {
		poolObject = GetComponent<PoolObject>();

		if (DestroyEffect != null)
		{
			destroyEffectPool = ObjectPoolManager.GetPool(DestroyEffect);
		}
	}

	public void HitLava(Lava lava)
	{
		if (poolObject != null)
		{
			if (destroyEffectPool != null)
			{
				destroyEffectPool.Instantiate(transform.position, DestroyEffect.transform.rotation, transform.parent);
			}
			poolObject.Despawn(false);
		}
		else Destroy(gameObject);
	}
}
