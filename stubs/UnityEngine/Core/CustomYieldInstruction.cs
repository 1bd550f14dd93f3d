// Stand-in for the Unity engine (UnityEngine.CustomYieldInstruction), not the engine itself: a coroutine waits
// while keepWaiting is true, checked once a frame (it runs as a nested IEnumerator).
using System.Collections;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
}
