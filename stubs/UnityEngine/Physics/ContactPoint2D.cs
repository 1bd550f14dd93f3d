// Stand-in for the Unity engine (UnityEngine.ContactPoint2D), not the engine itself: where two colliders touch;
// the normal points from collider (the other one) toward otherCollider (the receiver's own).
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float separation { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }
}
