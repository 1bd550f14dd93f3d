/*
 * Calls a callback once per frame with the elapsed time and the elapsed fraction of the duration,
 * until the duration passes or the callback returns false.
 */
using Chronos;
using System.Collections;
using System;

public class CoroutineUtils
{
    public static IEnumerator FrameIterator(float duration, Func<float, float, bool> func, Timeline timeline = null)
    {
        var timer = 0f;

        // The callback runs only while elapsed time is under the duration, so a duration of zero
        // never calls it.
        while (timer < duration)
        {
            if (!func(timer, timer / duration))
            {
                break;
            }

            yield return null;

            // Time advances by the given Timeline's delta, or by the game's interface clock when
            // no Timeline is given.
            timer += timeline != null ? timeline.deltaTime : Game.Instance.InterfaceClock.deltaTime;
        }
    }
}
