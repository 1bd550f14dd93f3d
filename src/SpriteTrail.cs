/*
 * Leaves a trail of pooled copies of Source's sprite. Each fixed step spawns subdivisions copies
 * spread from the previous step's pose to the current one, each taking the current sprite and
 * world scale.
 */
using UnityEngine;

public class SpriteTrail : MonoBehaviour
{
    public SpriteRenderer Source;
    public Interval Interval;
    public PoolObject Prefab;

    private ObjectPool pool;

    private int subdivisions = 2;
    private Vector3 lastPosition = Vector3.zero;
    private Quaternion lastRotation = Quaternion.identity;


    private void Start()
    {
        pool = ObjectPoolManager.GetPool(Prefab);
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < subdivisions; i++)
        {
            // With 2 subdivisions, lerp is 0 and then 1, so copies land at the previous and
            // current poses; fewer than 2 would divide by zero.
            var lerp = (float)i / (subdivisions - 1);

            var shot = pool.Instantiate(Vector3.Lerp(lastPosition, Source.transform.position, lerp), Quaternion.Slerp(lastRotation, Source.transform.rotation, lerp)).GetComponent<SpriteRenderer>();
            shot.sprite = Source.sprite;
            shot.transform.localScale = Source.transform.lossyScale;
            Interval.Reset();
        }

        lastPosition = Source.transform.position;
        lastRotation = Source.transform.rotation;
    }
}
