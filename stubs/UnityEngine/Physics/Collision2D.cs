// Stand-in for the Unity engine (UnityEngine.Collision2D), not the engine itself: what OnCollisionEnter2D/Stay2D/
// Exit2D receive; collider is the other object's collider, otherCollider the receiver's own.
namespace UnityEngine
{
    public class Collision2D
    {
        internal ContactPoint2D[] m_Contacts = new ContactPoint2D[0];

        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
        public Transform transform => gameObject != null ? gameObject.transform : null;
        public ContactPoint2D[] contacts => m_Contacts;
    }
}
