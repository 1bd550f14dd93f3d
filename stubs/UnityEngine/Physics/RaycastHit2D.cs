// Stand-in for the Unity engine (UnityEngine.RaycastHit2D), not the engine itself: one answer of a Physics2D cast;
// its collider is null when it hit nothing.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider2D collider { get; internal set; }
    }
}
