// Stand-in for the Unity engine (UnityEngine.WaitForFixedUpdate), not the engine itself: a coroutine resumes
// after the next fixed step (FixedUpdate and physics).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
