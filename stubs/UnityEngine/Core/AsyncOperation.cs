// Stand-in for the Unity engine (UnityEngine.AsyncOperation), not the engine itself: a scene load in progress.
// It reaches progress 0.9 at the next frame and stops there while allowSceneActivation is false.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> completedHandlers;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Raised when the operation is done; a handler added after that is called at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else completedHandlers += value; }
            remove { completedHandlers -= value; }
        }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completedHandlers?.Invoke(this);
        }
    }
}
