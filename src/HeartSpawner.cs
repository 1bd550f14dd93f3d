/*
 * Drops a heart from a pool where a Health dies, at most once per Interval and only with
 * HeartChance odds. The heart is pushed along the damage source's velocity.
 */
using UnityEngine;

public class HeartSpawner : MonoBehaviour
{
    public float HeartChance = 0.01f;
    public float VelocityScale = 20f;

    public ObjectPoolClient ObjectPoolClient;
    public Interval Interval;

    public void DoSpawn(Health health, Damage damage)
    {
        if (!Interval.Ready || Random.value > HeartChance)
        {
            return;
        }

        Vector2 position = health.transform.position;
        // A damage argument is expected here; a damage without a motion source gives the heart no
        // push.
        Vector2 velocity = damage.MotionSource == null ? Vector2.zero : damage.MotionSource.velocity * VelocityScale;
        var heart = ObjectPoolClient.Instantiate(position, ObjectPoolClient.Prefab.transform.rotation);
        heart.GetComponent<Rigidbody2D>().AddForce(velocity);
        Interval.Reset();
    }
}
