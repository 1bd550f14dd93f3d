// Stand-in for the Unity engine (UnityEngine.Behaviour), not the engine itself: a component that can be enabled
// and disabled (OnEnable/OnDisable as in Unity); built-in components that advance with time override EngineUpdate.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                EngineLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy;

        /// <summary>Called by the engine each frame, after Update, for active and enabled behaviours.</summary>
        internal virtual void EngineUpdate() { }
    }
}
