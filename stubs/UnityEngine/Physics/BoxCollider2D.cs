// Stand-in for the Unity engine (UnityEngine.BoxCollider2D), not the engine itself: a box of size around offset,
// turned and scaled with its transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Shape2D WorldShape()
        {
            Vector2 h = size * 0.5f;
            return Shape2D.Polygons(new List<Vector2[]>
            {
                new[]
                {
                    WorldPoint(offset + new Vector2(-h.x, -h.y)), WorldPoint(offset + new Vector2(h.x, -h.y)),
                    WorldPoint(offset + new Vector2(h.x, h.y)), WorldPoint(offset + new Vector2(-h.x, h.y)),
                },
            });
        }
    }
}
