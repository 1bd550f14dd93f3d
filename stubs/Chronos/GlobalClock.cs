// Stand-in for Chronos (Chronos.GlobalClock), not the package itself: a scene-wide clock found by its key; timelines
// whose globalClockKey names it follow its time scale and pause.
using UnityEngine;

namespace Chronos
{
    public class GlobalClock : Clock
    {
        public string key = Timeline.DefaultGlobalClockKey;

        protected override Clock parent => null;

        /// <summary>The live global clock with this key, or null.</summary>
        internal static GlobalClock Find(string key)
        {
            foreach (var clock in FindObjectsOfType<GlobalClock>())
            {
                if (clock.key == key) return clock;
            }
            return null;
        }
    }
}
