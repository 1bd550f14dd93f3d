// Stand-in for the Unity engine (UnityEngine.EventSystems.UIBehaviour), not the engine itself: the base of the UI
// components, whose lifecycle methods are protected virtual so that subclasses override them.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        /// <summary>True while the component is enabled and its GameObject active in the hierarchy.</summary>
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
