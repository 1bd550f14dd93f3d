// Stand-in for the Unity engine (UnityEngine.ParticleSystem), not the engine itself: keeps its module settings;
// no particles exist, so none collide.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool emissionEnabled = true;

        public float time { get; set; }

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>Unity's older switch for emission.enabled.</summary>
        public bool enableEmission { get => emissionEnabled; set => emissionEnabled = value; }

        public void Play() { }
        public void Stop() { }
        public void Clear() { }

        /// <summary>Fills collisionEvents with this system's particle hits on other (there are none); returns the count.</summary>
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            return 0;
        }

        /// <summary>The emission settings, written through to their ParticleSystem as in Unity.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get => system.emissionEnabled;
                set => system.emissionEnabled = value;
            }
        }
    }
}
