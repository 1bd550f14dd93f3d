// Stand-in for the Unity engine (UnityEngine.RenderTextureFormat), not the engine itself.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7,
    }
}
