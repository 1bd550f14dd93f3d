// Stand-in for the Unity engine (UnityEngine.FullScreenMode), not the engine itself.
namespace UnityEngine
{
    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        Windowed = 3,
    }
}
