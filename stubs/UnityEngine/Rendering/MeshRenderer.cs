// Stand-in for the Unity engine (UnityEngine.MeshRenderer), not the engine itself: draws nothing.
namespace UnityEngine
{
    public sealed class MeshRenderer : Renderer
    {
    }
}
