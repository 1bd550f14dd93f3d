// Stand-in for the Unity engine (UnityEngine.Collision2D), not the engine itself: what OnCollisionEnter2D/Stay2D/
// Exit2D receive; collider is the other object's collider.
namespace UnityEngine
{
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; } = new ContactPoint2D[0];
    }
}
