// Stand-in for the Unity engine (UnityEngine.Events.UnityAction), not the engine itself: a listener without
// arguments.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
