/*
 * Tracks elapsed time against a fixed Length, measured on a Chronos Timeline or, without one, on
 * Unity's global time. Only referenceTime is stored, so every property is derived from the current
 * clock.
 */
using Chronos;
using System;
using UnityEngine;

[Serializable]
public class Interval
{
    public float Length = 1;
    public Timeline Timeline;
    private float referenceTime;

    public float Time
    {
        get
        {
            // For example, with Length 2 and a Reset at time 10: at time 11, Time is 1, TimeLeft
            // is 1, Fraction is 0.5 and Ready is false.
            return time - referenceTime;
        }
        set
        {
            // Moves referenceTime so that Time reads back as value from now on.
            referenceTime = time - value;
        }
    }

    public float TimeLeft
    {
        get
        {
            return Length - Time;
        }
    }

    public bool Ready
    {
        get
        {
            return Time >= Length;
        }
    }

    public float Fraction
    {
        get
        {
            return Time / Length;
        }
    }

    public float FractionLeft
    {
        get
        {
            return 1 - (Time / Length);
        }
    }

    private float time
    {
        get
        {
            if (Timeline != null)
            {
                return Timeline.time;
            }

            return UnityEngine.Time.time;
        }
    }

    public void Reset()
    {
        referenceTime = time;
    }

    public void MakeReady()
    {
        // Moves the start back by Length, so Ready is true at once.
        referenceTime = time - Length;
    }
}
