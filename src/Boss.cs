/*
 * Base class for bosses driven by the level spawn interpreter. Any "BOSS" command pauses the
 * interpreter, waits for the player and starts the overridable Sequence coroutine. If the player
 * dies, that sequence is stopped and the interpreter resumes.
 */
using System.Collections;
using Chronos;
using UnityEngine;

public class Boss : MonoBehaviour
{
    public LevelSpawnInterpreter Interpreter;
    public Timeline Timeline;

    protected Player player;
    protected Coroutine sequence;

    public virtual void Start()
    {
        Interpreter.OnCommand += (string[] c) =>
        {
            if (c[0] == "BOSS")
            {
                Interpreter.Pause();

                WaitForPlayer.Wait(player =>
                {
                    this.player = player;

                    this.player.Health.Death += () =>
                    {
                        StopCoroutine(sequence);
                        Interpreter.Resume();
                    };

                    sequence = StartCoroutine(Sequence());
                });
            }
        };
    }

    /// <summary>
    /// The default sequence only waits one frame; subclasses replace it with the fight.
    /// </summary>
    public virtual IEnumerator Sequence()
    {
        yield return null;
    }
}
