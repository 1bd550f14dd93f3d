/*
 * Adds alternating cannon barrages to a lab boss head once Begin runs. After a 3 s delay, each
 * cycle waits ShootInterval, fires the top cannon BarrageCount times, waits again and then fires
 * the bottom cannon the same way.
 */
using System.Collections;
using UnityEngine;
using XEntity;

public class LabBossHeadLeft : LabsBossHead
{
    public ConeShoot TopCannon, BottomCannon;

    public float ShootInterval = 3f;

    public int BarrageCount = 3;
    public float BarrageInterval = .25f;

    public override void Begin()
    {
        base.Begin();
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        yield return Timeline.WaitForSeconds(3f);

        // Health is checked only once per full cycle, so a cycle that started while alive finishes
        // both barrages unless the coroutine is stopped.
        while (Health.IsAlive)
        {
            yield return Timeline.WaitForSeconds(ShootInterval);

            for (int i = 0; i < BarrageCount; i++)
            {
                TopCannon.DoShoot();
                yield return Timeline.WaitForSeconds(BarrageInterval);
            }

            yield return Timeline.WaitForSeconds(ShootInterval);

            for (int i = 0; i < BarrageCount; i++)
            {
                BottomCannon.DoShoot();
                yield return Timeline.WaitForSeconds(BarrageInterval);
            }
        }
    }
}
