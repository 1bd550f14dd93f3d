// Stand-in for the Unity engine (UnityEngine.RenderTextureFormat), not the engine itself.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        Default = 7,
    }
}
