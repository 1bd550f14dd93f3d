// Stand-in for the Unity engine (UnityEngine.CursorMode), not the engine itself.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0,
    }
}
