// Stand-in for the Unity engine (UnityEngine.WrapMode), not the engine itself.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Loop = 2,
    }
}
