// Stand-in for the Unity engine (UnityEngine.EventSystems.MoveDirection), not the engine itself: the direction of a
// navigation move.
namespace UnityEngine.EventSystems
{
    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down,
        None
    }
}
