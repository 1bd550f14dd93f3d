// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent<T0>), not the engine itself: a one-argument event
// whose listeners, added in code, run in the order they were added.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Snapshot()) call(arg0);
        }
    }
}
