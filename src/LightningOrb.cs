/*
 * Fires one pooled projectile along a given direction and then despawns; with no player present it
 * fires along its own right axis.
 */
using UnityEngine;

public class LightningOrb : PoolObject {

	public Vector3 DesiredOffset = Vector3.zero;

	public PoolObject Projectile;

	ObjectPool pool;

	void Start () {

		pool = ObjectPoolManager.GetPool (Projectile);

	}

	void Update () {

		if (Player.Instance == null) {
			Trigger (transform.right);
		}

	}

	public void Trigger (Vector3 direction) {

		pool.Instantiate (transform.position, Quaternion.LookRotation (direction), null);

		Despawn (false);

	}

}
