// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent<T0,T1>), not the engine itself: a two-argument event
// whose listeners, added in code, run in the order they were added.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in Snapshot()) call(arg0, arg1);
        }
    }
}
