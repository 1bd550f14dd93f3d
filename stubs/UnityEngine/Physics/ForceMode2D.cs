// Stand-in for the Unity engine (UnityEngine.ForceMode2D), not the engine itself.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }
}
