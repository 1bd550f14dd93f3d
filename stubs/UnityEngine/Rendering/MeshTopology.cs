// Stand-in for the Unity engine (UnityEngine.MeshTopology), not the engine itself.
namespace UnityEngine
{
    public enum MeshTopology
    {
        Triangles = 0,
    }
}
