// Stand-in for the Unity engine (UnityEngine.FilterMode), not the engine itself.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }
}
