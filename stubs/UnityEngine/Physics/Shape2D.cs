// Stand-in for the Unity engine's 2D physics geometry (no Unity type): a collider's shape in world space, either
// a circle or polygons (possibly concave), with the overlap, push-out and cast tests that Physics2D needs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class Shape2D
    {
        public bool isCircle;
        public Vector2 center;
        public float radius;
        public List<Vector2[]> polygons = new List<Vector2[]>();
        public Vector2 min, max;

        public static Shape2D Circle(Vector2 center, float radius) => new Shape2D
        {
            isCircle = true, center = center, radius = radius,
            min = new Vector2(center.x - radius, center.y - radius), max = new Vector2(center.x + radius, center.y + radius),
        };

        public static Shape2D Polygons(List<Vector2[]> polygons)
        {
            var s = new Shape2D { polygons = polygons };
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (var poly in polygons)
                foreach (var p in poly)
                {
                    x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y); x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y);
                }
            if (x0 > x1) { x0 = x1 = y0 = y1 = 0f; }
            s.min = new Vector2(x0, y0);
            s.max = new Vector2(x1, y1);
            s.center = (s.min + s.max) * 0.5f;
            return s;
        }

        public bool BoundsOverlap(Shape2D o) => min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y;

        public bool Contains(Vector2 p)
        {
            if (isCircle) return (p - center).sqrMagnitude <= radius * radius;
            foreach (var poly in polygons)
            {
                bool inside = false;
                for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                    if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                        p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                        inside = !inside;
                if (inside) return true;
            }
            return false;
        }

        /// <summary>The point of the polygons' edges closest to p.</summary>
        Vector2 ClosestEdgePoint(Vector2 p)
        {
            Vector2 best = p;
            float bestD = float.MaxValue;
            foreach (var poly in polygons)
                for (int i = 0; i < poly.Length; i++)
                {
                    Vector2 q = ClosestOnSegment(p, poly[i], poly[(i + 1) % poly.Length]);
                    float d = (q - p).sqrMagnitude;
                    if (d < bestD) { bestD = d; best = q; }
                }
            return best;
        }

        static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = ab.sqrMagnitude;
            float t = len < 1e-12f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / len);
            return a + ab * t;
        }

        static bool SegmentsIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float Cross(Vector2 o, Vector2 p, Vector2 q) => (p.x - o.x) * (q.y - o.y) - (p.y - o.y) * (q.x - o.x);
            float d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }

        public bool Overlaps(Shape2D o)
        {
            if (!BoundsOverlap(o)) return false;
            if (isCircle && o.isCircle) return (center - o.center).sqrMagnitude <= (radius + o.radius) * (radius + o.radius);
            if (isCircle) return o.Overlaps(this);
            if (o.isCircle)
                return Contains(o.center) || (ClosestEdgePoint(o.center) - o.center).sqrMagnitude <= o.radius * o.radius;
            foreach (var pa in polygons)
                foreach (var pb in o.polygons)
                {
                    if (pa.Length > 0 && o.Contains(pa[0])) return true;
                    if (pb.Length > 0 && Contains(pb[0])) return true;
                    for (int i = 0; i < pa.Length; i++)
                        for (int j = 0; j < pb.Length; j++)
                            if (SegmentsIntersect(pa[i], pa[(i + 1) % pa.Length], pb[j], pb[(j + 1) % pb.Length])) return true;
                }
            return false;
        }

        /// <summary>The smallest move (normal * depth) that takes this shape out of o.</summary>
        public void Penetration(Shape2D o, out Vector2 normal, out float depth)
        {
            if (isCircle && o.isCircle)
            {
                Vector2 d = center - o.center;
                float m = d.magnitude;
                normal = m > 1e-6f ? d / m : Vector2.up;
                depth = radius + o.radius - m;
                return;
            }
            if (isCircle || o.isCircle)
            {
                Shape2D c = isCircle ? this : o, p = isCircle ? o : this;
                Vector2 q = p.ClosestEdgePoint(c.center), d = c.center - q;
                float m = d.magnitude;
                bool inside = p.Contains(c.center);
                normal = m > 1e-6f ? (inside ? -d / m : d / m) : Vector2.up;
                depth = inside ? c.radius + m : c.radius - m;
                if (!isCircle) normal = -normal;
                return;
            }
            // Projects every point of every polygon, so a concave shape or separate paths push out
            // as their joint convex hull; Unity splits a polygon collider into convex pieces and
            // resolves each.
            depth = float.MaxValue;
            normal = Vector2.up;
            foreach (var shape in new[] { this, o })
                foreach (var poly in shape.polygons)
                    for (int i = 0; i < poly.Length; i++)
                    {
                        Vector2 e = poly[(i + 1) % poly.Length] - poly[i];
                        if (e.sqrMagnitude < 1e-12f) continue;
                        Vector2 axis = new Vector2(-e.y, e.x).normalized;
                        Project(axis, out float a0, out float a1);
                        o.Project(axis, out float b0, out float b1);
                        float overlap = Math.Min(a1 - b0, b1 - a0);
                        if (overlap < depth)
                        {
                            depth = overlap;
                            normal = Vector2.Dot(center - o.center, axis) >= 0f ? axis : -axis;
                        }
                    }
        }

        void Project(Vector2 axis, out float lo, out float hi)
        {
            lo = float.MaxValue; hi = float.MinValue;
            foreach (var poly in polygons)
                foreach (var p in poly)
                {
                    float d = Vector2.Dot(p, axis);
                    lo = Math.Min(lo, d); hi = Math.Max(hi, d);
                }
        }

        /// <summary>
        /// Casts a circle of radius r (0 for a ray) from origin along the unit direction dir up to maxDist; a start
        /// inside the shape hits at distance 0 with the normal against the direction.
        /// </summary>
        public bool Cast(Vector2 origin, Vector2 dir, float r, float maxDist, out float dist, out Vector2 normal)
        {
            dist = 0f;
            normal = -dir;
            if (r > 0f ? Overlaps(Circle(origin, r)) : Contains(origin)) return true;
            if (dir.sqrMagnitude < 1e-12f) return false;
            float best = float.MaxValue;
            if (isCircle)
            {
                if (RayCircle(origin, dir, center, radius + r, out float t)) { best = t; normal = (origin + dir * t - center).normalized; }
            }
            else
            {
                foreach (var poly in polygons)
                    for (int i = 0; i < poly.Length; i++)
                    {
                        Vector2 a = poly[i], b = poly[(i + 1) % poly.Length], e = b - a;
                        if (e.sqrMagnitude < 1e-12f) continue;
                        Vector2 n = new Vector2(-e.y, e.x).normalized;
                        if (Vector2.Dot(n, dir) > 0f) n = -n;
                        if (RaySegment(origin, dir, a + n * r, b + n * r, out float t) && t < best) { best = t; normal = n; }
                        if (r > 0f && RayCircle(origin, dir, a, r, out t) && t < best) { best = t; normal = (origin + dir * t - a).normalized; }
                    }
            }
            if (best > maxDist) return false;
            dist = best;
            return true;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, out float t)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
            t = 0f;
            if (cc > 0f && b > 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            t = Math.Max(0f, -b - (float)Math.Sqrt(disc));
            return true;
        }

        static bool RaySegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b, out float t)
        {
            Vector2 e = b - a;
            float den = d.x * e.y - d.y * e.x;
            t = 0f;
            if (Math.Abs(den) < 1e-12f) return false;
            Vector2 ao = a - o;
            t = (ao.x * e.y - ao.y * e.x) / den;
            float s = (ao.x * d.y - ao.y * d.x) / den;
            return t >= 0f && s >= 0f && s <= 1f;
        }
    }
}
