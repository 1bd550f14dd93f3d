// Stand-in for Chronos (Chronos.Timeline), not the package itself: an object's own clock, following the global clock
// named by globalClockKey; its waits and plans run on its time, and its rigidbody wrapper scales the body's motion.
using System;
using System.Collections;
using UnityEngine;

namespace Chronos
{
    public class Timeline : Clock
    {
        internal const string DefaultGlobalClockKey = "Root";

        public string globalClockKey = DefaultGlobalClockKey;

        GlobalClock globalClock;
        int lookupFrame = -1;
        RigidbodyTimeline2D body;

        protected override Clock parent
        {
            get
            {
                if ((globalClock == null || globalClock.key != globalClockKey) && lookupFrame != Time.frameCount)
                {
                    lookupFrame = Time.frameCount;
                    globalClock = GlobalClock.Find(globalClockKey);
                }
                return globalClock;
            }
        }

        /// <summary>The clock that this object's time follows: its own, so pausing it freezes this object only.</summary>
        public Clock clock => this;

        /// <summary>The wrapper of this object's Rigidbody2D, or null when it has none.</summary>
        public RigidbodyTimeline2D rigidbody2D
        {
            get
            {
                if (body == null || !body.BelongsTo(this))
                {
                    var rb = GetComponent<Rigidbody2D>();
                    body = rb != null ? new RigidbodyTimeline2D(this, rb) : null;
                }
                return body;
            }
        }

        /// <summary>Yield it from a coroutine: waits until this timeline's time has advanced by seconds (at least a frame).</summary>
        public IEnumerator WaitForSeconds(float seconds)
        {
            float end = time + seconds;
            do yield return null; while (time < end);
        }

        /// <summary>Calls action once delay seconds of this timeline's time have passed.</summary>
        public void Plan(float delay, Action action) => StartCoroutine(Planned(delay, action));

        IEnumerator Planned(float delay, Action action)
        {
            yield return WaitForSeconds(delay);
            action();
        }

        /// <summary>Applies pauses and time-scale changes to the body before the physics step.</summary>
        protected void FixedUpdate() => rigidbody2D?.Sync();
    }
}
