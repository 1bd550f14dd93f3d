// Stand-in for the Unity engine (UnityEngine.Collider2D), not the engine itself: the base of the 2D collider
// shapes; Physics2D reads its world shape for contacts and queries. Nothing is drawn.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The Rigidbody2D on this object or the nearest parent, or null.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (Object.Alive(rb)) return rb;
                }
                return null;
            }
        }

        /// <summary>The world-space box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                Shape2D s = WorldShape();
                var b = new Bounds();
                b.SetMinMax(new Vector3(s.min.x, s.min.y, transform.position.z), new Vector3(s.max.x, s.max.y, transform.position.z));
                return b;
            }
        }

        internal virtual Shape2D WorldShape() => Shape2D.Circle(transform.position, 0f);

        internal Vector2 WorldPoint(Vector2 local) => transform.TransformPoint(local);
    }
}
