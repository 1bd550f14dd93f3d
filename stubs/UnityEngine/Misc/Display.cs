// Stand-in for the Unity engine (UnityEngine.Display), not the engine itself: one 1920 x 1080 display.
namespace UnityEngine
{
    public sealed class Display
    {
        public static Display main { get; } = new Display();

        public int systemWidth => 1920;
        public int systemHeight => 1080;
    }
}
