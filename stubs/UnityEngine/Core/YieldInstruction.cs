// Stand-in for the Unity engine (UnityEngine.YieldInstruction), not the engine itself: the base of what a
// coroutine may yield for the engine to wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
