// Stand-in for the Unity engine (UnityEngine.Collider, the 3D collider), not the engine itself: the game's physics is
// 2D, so a 3D collider only keeps whether it is enabled.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
