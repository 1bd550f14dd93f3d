/*
 * Plays a burst of pooled explosions at random points within Radius of this object, parented to
 * it, spaced Interval plus up to 0.1 extra seconds of Timeline time.
 */
using UnityEngine;
using Chronos;
using System.Collections;

public class BossExplosion : MonoBehaviour
{
    public PoolObject ExplosionPrefab;
    public float Duration = 3.0f;
    public float Interval = 0.2f;
    public float Radius = 3.0f;

    public Timeline Timeline;

    public void Explode()
    {
        StartCoroutine(RunExplosions());
    }

    private IEnumerator RunExplosions()
    {
        var pool = ObjectPoolManager.GetPool(ExplosionPrefab);

        // The count comes from Duration / Interval: 3 / 0.2 gives 15 explosions. The random extra
        // delay makes the burst run a little longer than Duration.
        var count = Mathf.RoundToInt(Duration / Interval);

        for (int i = 0; i < count; i++)
        {
            pool.Instantiate(transform.position + (Vector3)Random.insideUnitCircle * Radius, ExplosionPrefab.transform.rotation, transform);
            yield return Timeline.WaitForSeconds(Interval + Random.value * 0.1f);
        }
    }
}
