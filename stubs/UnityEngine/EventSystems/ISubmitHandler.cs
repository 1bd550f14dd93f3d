// Stand-in for the Unity engine (UnityEngine.EventSystems.ISubmitHandler), not the engine itself: a component that
// receives the submit (confirm) event while selected.
namespace UnityEngine.EventSystems
{
    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}
