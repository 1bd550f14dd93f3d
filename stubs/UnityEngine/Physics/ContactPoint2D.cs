// Stand-in for the Unity engine (UnityEngine.ContactPoint2D), not the engine itself: where two colliders touch.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }
}
