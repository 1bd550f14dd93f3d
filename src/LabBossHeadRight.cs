/*
 * Runs the right head's attack cycle on the Chronos timeline. After a 10 second delay it
 * repeatedly idles, plays the shoot animation while briefly pausing tracking, then takes the
 * "Above" pose and chases at AboveSpeed. The base FixedUpdate reads the track and MaxSpeed values
 * set here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LabBossHeadRight : LabsBossHead
{
    public float IdleTime = 10f;
    public float AboveSpeed = 5f;
    public float AboveDuration = 10f;

    public override void Start()
    {
        base.Start();
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        yield return Timeline.WaitForSeconds(10);

        while (Health.IsAlive)
        {
            yield return Timeline.WaitForSeconds(IdleTime);

            Animator.SetTrigger("Shoot");
            yield return Timeline.WaitForSeconds(1);
            track = false;
            yield return Timeline.WaitForSeconds(1);
            track = true;
            yield return Timeline.WaitForSeconds(2);
            Animator.SetBool("Above", true);
            track = false;
            yield return Timeline.WaitForSeconds(0.5f);

            // MaxSpeed is saved and restored every cycle, and AboveSpeed and AboveDuration are
            // read fresh each time, so enrage changes apply from the next cycle.
            float maxSpeed = MaxSpeed;
            MaxSpeed = AboveSpeed;
            track = true;
            yield return Timeline.WaitForSeconds(AboveDuration);
            MaxSpeed = maxSpeed;

            Animator.SetBool("Above", false);
        }
        
    }
}
