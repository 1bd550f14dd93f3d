// Stand-in for the Unity engine (UnityEngine.ParticleCollisionEvent), not the engine itself: where a particle hit.
namespace UnityEngine
{
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 velocity { get; internal set; }
    }
}
