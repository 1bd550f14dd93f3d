// Stand-in for the Unity engine (UnityEngine.Application), not the engine itself: the player's settings; the
// host may point persistentDataPath at a folder of its own; Quit asks the host's frame loop to stop.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn", "PersistentData");
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => EngineHost.QuitRequested = true;
    }
}
