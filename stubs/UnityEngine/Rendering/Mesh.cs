// Stand-in for the Unity engine (UnityEngine.Mesh), not the engine itself: takes vertices, uvs and indices, and
// since nothing is drawn, keeps none of them.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public void Clear() { }

        public void SetVertices(List<Vector3> inVertices) { }

        public void SetUVs(int channel, List<Vector2> uvs) { }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh) { }

        public void RecalculateBounds() { }
    }
}
