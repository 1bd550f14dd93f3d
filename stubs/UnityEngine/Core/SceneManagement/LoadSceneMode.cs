// Stand-in for the Unity engine (UnityEngine.SceneManagement.LoadSceneMode), not the engine itself: how a scene
// is loaded (the stand-in loads in Single mode: the other scenes close).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }
}
