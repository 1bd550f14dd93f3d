using UnityEngine;

/// <summary>
/// Removes its object: a pooled object goes back to its pool, anything else is destroyed. Public
/// and without arguments so an animation event can call it.
/// </summary>
public class DestroyObject : MonoBehaviour
{
	public void DoDestroy()
	{
		var pooled = GetComponentInParent<PoolObject>();
		if (pooled != null && pooled.Pool != null)
		{
			pooled.Despawn();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
