// Stand-in for the Unity engine (UnityEngine.RaycastHit2D), not the engine itself: one answer of a Physics2D cast;
// true when it hit a collider.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 centroid { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;

    }
}
