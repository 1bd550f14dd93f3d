/*
 * Fires Count pooled projectiles outward in an even ring, each Distance from the centre with a
 * random force between MinForce and MaxForce; Count 8 spaces them 45 degrees apart.
 */
using UnityEngine;

public class ProjectileRing : MonoBehaviour {

	public ProjectilePoolObject Projectile;

	public int Count = 8;
	public float Distance = 1;
	public float MinForce = 1000;
	public float MaxForce = 1000;

	public bool ShootOnStart = true;

	void Start () {
	
		if(ShootOnStart) {
			Shoot();
		}

	}

	public void Shoot () {

		var pool = ObjectPoolManager.GetPool (Projectile);

		for(int i = 0; i < Count; i ++) {

			float angle = (float)i / Count;
			var direction = new Vector3(Mathf.Cos(angle * Mathf.PI * 2), Mathf.Sin(angle * Mathf.PI * 2), 0);

			var p = pool.Instantiate (transform.position + direction * Distance, 
				Quaternion.LookRotation(direction, Vector3.up),
				null);

			p.GetComponent<Rigidbody2D>().AddForce(direction * Random.Range(MinForce, MaxForce));

		}

	}

}
