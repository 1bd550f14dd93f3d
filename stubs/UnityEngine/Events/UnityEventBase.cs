// Stand-in for the Unity engine (UnityEngine.Events.UnityEventBase), not the engine itself: the listener list shared
// by the UnityEvent family. Only listeners added in code exist (no persistent, inspector-set ones).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners added in code are not serialized, so Instantiate does not copy them to the clone's event. (The
        // engine's cloner copies arrays, List<T> and dictionaries, and leaves other System collections at the
        // clone's own initial value.)
        readonly LinkedList<Delegate> listeners = new LinkedList<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        internal void Add(Delegate listener) => listeners.AddLast(listener);

        /// <summary>A copy of the listeners, so that listeners added or removed during Invoke take effect next time.</summary>
        internal Delegate[] Snapshot()
        {
            var copy = new Delegate[listeners.Count];
            listeners.CopyTo(copy, 0);
            return copy;
        }
    }
}
