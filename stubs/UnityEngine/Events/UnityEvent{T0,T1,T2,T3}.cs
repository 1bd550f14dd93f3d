// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent<T0,T1,T2,T3>), not the engine itself: a four-argument
// event whose listeners, added in code, run in the order they were added.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => Add(call);

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (UnityAction<T0, T1, T2, T3> call in Snapshot()) call(arg0, arg1, arg2, arg3);
        }
    }
}
