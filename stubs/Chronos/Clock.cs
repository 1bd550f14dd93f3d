// Stand-in for Chronos (Chronos.Clock), not the package itself: a time scale that can be paused; its time, deltaTime
// and fixedDeltaTime are the engine's scaled by it and by its parent clock, so a paused clock stops whatever follows it.
using UnityEngine;

namespace Chronos
{
    public abstract class Clock : MonoBehaviour
    {
        bool isPaused;
        float localTime;
        float lastEngineTime = -1;

        public float localTimeScale = 1;

        /// <summary>The clock this one follows, if any.</summary>
        protected abstract Clock parent { get; }

        public bool paused
        {
            get => isPaused;
            set
            {
                Advance();
                isPaused = value;
            }
        }

        public float timeScale => isPaused ? 0 : localTimeScale * (parent != null ? parent.timeScale : 1);
        public float deltaTime => Time.deltaTime * timeScale;
        public float fixedDeltaTime => Time.fixedDeltaTime * timeScale;

        /// <summary>Time elapsed on this clock since it started: engine time, scaled.</summary>
        public float time
        {
            get
            {
                Advance();
                return localTime;
            }
        }

        protected void Update() => Advance();

        /// <summary>Adds the engine time passed since the last call, at the current time scale.</summary>
        void Advance()
        {
            float now = Time.time;
            if (lastEngineTime >= 0 && now > lastEngineTime) localTime += (now - lastEngineTime) * timeScale;
            lastEngineTime = now;
        }
    }
}
