// Stand-in for the Unity engine (UnityEngine.Physics2D), not the engine itself: plain 2D physics. Each fixed step
// (Simulate, called by the engine loop) moves the bodies, pushes dynamic bodies out of solid colliders, and sends
// OnTriggerEnter2D/Stay2D/Exit2D and OnCollisionEnter2D/Stay2D/Exit2D; the queries answer from the colliders of
// active objects. As in Unity, two colliders interact only if one has a simulated Rigidbody2D, a solid contact
// needs a dynamic body, colliders of one body or of ignored layer pairs ignore each other, and casts hit triggers
// and colliders they start in.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, whose solver runs several iterations using mass, friction and bounciness, this
    /// stub resolves each overlap once per step by moving dynamic bodies straight out along the
    /// penetration normal, so collisions never add spin or make a body bounce.
    /// </summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static Physics2D()
        {
            EngineHost.Resetting += () =>
            {
                gravity = new Vector2(0f, -9.81f);
                contacts.Clear();
            };
        }

        sealed class Contact
        {
            public Collider2D a, b;
            public bool trigger;
            public Vector2 normal, point; // normal points from b toward a
            public float depth;
        }

        static Dictionary<(int, int, bool), Contact> contacts = new Dictionary<(int, int, bool), Contact>();

        /// <summary>The enabled colliders of active objects whose body (if any) is simulated.</summary>
        static List<Collider2D> LiveColliders()
        {
            var found = new List<Collider2D>();
            foreach (Component c in EngineLoop.Components)
                if (c is Collider2D col && Object.Alive(col) && col.enabled && col.gameObject.activeInHierarchy)
                {
                    var rb = col.attachedRigidbody;
                    if (rb == null || rb.simulated) found.Add(col);
                }
            return found;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, 0f, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, radius, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, radius, direction, distance, layerMask).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Shape2D circle = Shape2D.Circle(point, radius);
            return LiveColliders().Where(c => InMask(c, layerMask) && c.WorldShape().Overlaps(circle)).ToArray();
        }

        static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        /// <summary>Every collider in layerMask that a circle of radius (0: a ray) meets along direction, nearest first.</summary>
        static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in LiveColliders())
            {
                if (!InMask(c, layerMask) || !c.WorldShape().Cast(origin, dir, radius, distance, out float d, out Vector2 n)) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = d, point = d == 0f ? origin : origin + dir * d - n * radius });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        /// <summary>One fixed step: moves the bodies, resolves solid contacts and sends the contact messages.</summary>
        internal static void Simulate(float dt)
        {
            var bodies = new List<Rigidbody2D>();
            foreach (Component c in EngineLoop.Components)
                if (c is Rigidbody2D rb && Object.Alive(rb) && rb.simulated && rb.gameObject.activeInHierarchy) bodies.Add(rb);
            foreach (var rb in bodies) rb.Step(dt);

            var colliders = LiveColliders();
            var bodyOf = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var shapes = new Dictionary<Collider2D, Shape2D>();
            Shape2D ShapeOf(Collider2D c)
            {
                if (!shapes.TryGetValue(c, out var s)) shapes[c] = s = c.WorldShape();
                return s;
            }

            var now = new Dictionary<(int, int, bool), Contact>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodyOf[a], rb = bodyOf[b];
                    if ((ra == null && rb == null) || ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynA = ra != null && ra.bodyType == RigidbodyType2D.Dynamic, dynB = rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
                    if (!trigger && !dynA && !dynB) continue;
                    Shape2D sa = ShapeOf(a), sb = ShapeOf(b);
                    if (!sa.Overlaps(sb)) continue;
                    var contact = new Contact { a = a, b = b, trigger = trigger };
                    if (!trigger)
                    {
                        sa.Penetration(sb, out contact.normal, out contact.depth);
                        // The one contact point is the middle of where the two bounding boxes
                        // overlap, not a point found on the shapes themselves, which Unity reports
                        // instead, up to two per pair.
                        Vector2 lo = Vector2.Max(sa.min, sb.min), hi = Vector2.Min(sa.max, sb.max);
                        contact.point = (lo + hi) * 0.5f;
                        // Two dynamic bodies each take half the depth whatever their masses, where
                        // Unity's solver splits the correction by mass.
                        float share = dynA && dynB ? 0.5f : 1f;
                        if (dynA) PushOut(ra, contact.normal, contact.depth * share, colliders, bodyOf, shapes);
                        if (dynB) PushOut(rb, -contact.normal, contact.depth * share, colliders, bodyOf, shapes);
                    }
                    now[Key(a, b, trigger)] = contact;
                }

            var previous = contacts;
            contacts = now;
            foreach (var pair in now)
                Send(pair.Value, previous.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D");
            foreach (var pair in previous)
                if (!now.ContainsKey(pair.Key)) Send(pair.Value, "Exit2D");
        }

        static (int, int, bool) Key(Collider2D a, Collider2D b, bool trigger)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y, trigger) : (y, x, trigger);
        }

        static void PushOut(Rigidbody2D body, Vector2 normal, float depth, List<Collider2D> colliders,
            Dictionary<Collider2D, Rigidbody2D> bodyOf, Dictionary<Collider2D, Shape2D> shapes)
        {
            if (depth > 0f) body.position += normal * depth;
            float into = Vector2.Dot(body.velocity, normal);
            // Only the velocity component into the surface is removed, so a body keeps its full
            // speed sliding along it, whereas Unity's default contact friction slows that sliding.
            if (into < 0f) body.velocity -= normal * into;
            foreach (var c in colliders)
                if (bodyOf[c] == body) shapes.Remove(c);
        }

        static void Send(Contact c, string phase)
        {
            if (c.trigger)
            {
                SendTo(c.a, "OnTrigger" + phase, c.b);
                SendTo(c.b, "OnTrigger" + phase, c.a);
                return;
            }
            SendTo(c.a, "OnCollision" + phase, MakeCollision(c.b, c.point, phase));
            SendTo(c.b, "OnCollision" + phase, MakeCollision(c.a, c.point, phase));
        }

        static Collision2D MakeCollision(Collider2D other, Vector2 point, string phase)
        {
            var collision = new Collision2D { collider = other };
            if (phase != "Exit2D") collision.contacts = new[] { new ContactPoint2D { point = point } };
            return collision;
        }

        /// <summary>Sends to the collider's object and, if it is another object, to its body's object.</summary>
        static void SendTo(Collider2D self, string message, object value)
        {
            if (!Object.Alive(self)) return;
            GameObject go = self.gameObject;
            if (Object.Alive(go)) go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go && Object.Alive(rb.gameObject))
                rb.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }
    }
}
