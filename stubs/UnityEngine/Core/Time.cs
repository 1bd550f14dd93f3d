// Stand-in for the Unity engine (UnityEngine.Time), not the engine itself: game time on a fixed step. Each
// EngineHost.Frame() lasts 1/60 s (times timeScale); inside FixedUpdate, time and deltaTime are the fixed step's.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)(EngineLoop.inFixedStep ? EngineLoop.fixedTime : EngineLoop.time);
        public static float deltaTime => EngineLoop.inFixedStep ? fixedDeltaTime : EngineLoop.deltaTime;
        public static float fixedDeltaTime { get; set; } = EngineLoop.FrameLength;
        public static float timeScale { get; set; } = 1f;
        public static float unscaledDeltaTime => EngineLoop.FrameLength;
        public static float realtimeSinceStartup => (float)EngineLoop.unscaledTime;
        public static int frameCount => EngineLoop.frameCount;
    }
}
