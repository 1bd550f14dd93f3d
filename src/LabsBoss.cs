/*
 * Starts the two-headed fight when the spawn interpreter emits a "BOSS" command: it pauses the
 * interpreter, activates both heads and runs a loop that scrolls the Hazards transform downward
 * every physics step. The interpreter resumes once both heads are dead or the player is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LabsBoss : MonoBehaviour
{
    public LevelSpawnInterpreter Interpreter;

    public LabBossHeadLeft Left;
    public LabBossHeadRight Right;
    public Transform Hazards;
    public Chronos.Timeline Timeline;
    public float HazardMotion = 3.5f;
    public float HazardMotionEnrage = 4.5f;

    Coroutine sequence;
    Player player;

    void Start()
    {
        Interpreter.OnCommand += command =>
        {
            // Only the first token of the command is checked, and any other command is ignored
            // here.
            if (command[0] == "BOSS")
            {
                Debug.Log("Boss");
                Interpreter.Pause();
                Left.Begin();
                Right.Begin();

                sequence = StartCoroutine(Sequence());
            }
        };

        WaitForPlayer.Wait(p => player = p);
    }

    IEnumerator Sequence()
    {
        bool appliedEnrage = false;

        yield return Timeline.WaitForSeconds(3);

        while ((Left.Health.IsAlive || Right.Health.IsAlive) && player != null)
        {
            yield return new WaitForFixedUpdate();

            bool enrage = !Left.Health.IsAlive || !Right.Health.IsAlive;
            // Enrage starts when either head dies and is applied once: for example, a
            // ShootInterval of 2 becomes 1, an AboveSpeed of 5 becomes 7.5, and AboveDuration
            // drops to 5.
            if (enrage && !appliedEnrage)
            {
                Left.ShootInterval *= 0.5f;
                Right.AboveSpeed *= 1.5f;
                Right.AboveDuration = 5;
                appliedEnrage = true;
            }

            // Speed is in units per timeline second, 3.5 normally and 4.5 once enraged, scaled by
            // the fixed step.
            Hazards.position += Vector3.down * (enrage ? HazardMotionEnrage : HazardMotion) * Timeline.fixedDeltaTime;
        }

        Interpreter.Resume();
    }
}
