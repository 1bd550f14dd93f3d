// Stand-in for the Unity engine (UnityEngine.SendMessageOptions), not the engine itself: whether SendMessage
// logs an error when no script has the method.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
