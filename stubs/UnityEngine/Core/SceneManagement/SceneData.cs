// Stand-in for the Unity engine, not the engine itself: the engine's record of one scene (Scene wraps it).
namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal readonly string name;

        internal SceneData(string name) { this.name = name; }
    }
}
