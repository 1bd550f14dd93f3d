// Stand-in for the Unity engine (UnityEngine.PolygonCollider2D), not the engine itself: one or more closed paths
// of local points (a path may be concave), moved with its transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };


        /// <summary>Replaces path index (growing the path list if needed) with a copy of points.</summary>
        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = (Vector2[])points.Clone();
        }

        internal override Shape2D WorldShape()
        {
            var world = new List<Vector2[]>();
            foreach (var path in paths)
            {
                if (path.Length == 0) continue;
                var w = new Vector2[path.Length];
                for (int i = 0; i < path.Length; i++) w[i] = WorldPoint(offset + path[i]);
                world.Add(w);
            }
            return Shape2D.Polygons(world);
        }
    }
}
