// Stand-in for the Unity engine (UnityEngine.WaitForEndOfFrame), not the engine itself: a coroutine resumes at
// the end of the frame, after LateUpdate.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
