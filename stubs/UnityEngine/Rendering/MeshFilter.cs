// Stand-in for the Unity engine (UnityEngine.MeshFilter), not the engine itself: holds a mesh.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
