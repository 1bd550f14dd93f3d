// Stand-in for the Unity engine (UnityEngine.Mesh), not the engine itself: keeps vertices, uvs and indices; its
// bounds follow the vertices.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            if (channel == 0) uv = uvs.ToArray();
        }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh) => triangles = (int[])indices.Clone();

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 lo = vertices[0], hi = vertices[0];
            foreach (var v in vertices)
            {
                lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z));
                hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z));
            }
            var b = new Bounds();
            b.SetMinMax(lo, hi);
            bounds = b;
        }
    }
}
