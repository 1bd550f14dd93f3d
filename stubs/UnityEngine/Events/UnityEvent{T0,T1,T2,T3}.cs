// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent<T0,T1,T2,T3>), not the engine itself: a four-argument
// event. Only listeners added in code exist, and the game adds none to one, so Invoke has nothing to call.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { }
    }
}
