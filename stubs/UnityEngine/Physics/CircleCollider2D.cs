// Stand-in for the Unity engine (UnityEngine.CircleCollider2D), not the engine itself: a circle of radius around
// offset, scaled by the larger of its transform's x and y scales.
using System;

namespace UnityEngine
{
    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Circle(WorldPoint(offset), radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }
}
