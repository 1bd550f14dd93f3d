// Stand-in for the Unity engine (UnityEngine.EventSystems.IEventSystemHandler), not the engine itself: the base of
// every UI event handler interface.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}
