// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent), not the engine itself: an event without arguments
// whose listeners, added in code, run in the order they were added.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in Snapshot()) call();
        }
    }
}
