// Stand-in for the Unity engine (UnityEngine.Screen), not the engine itself: a window on a 1920 x 1080, 60 Hz
// display; SetResolution changes the window size and the current resolution at once.
namespace UnityEngine
{
    public static class Screen
    {
        static Resolution current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        static Screen()
        {
            EngineHost.Resetting += () =>
            {
                current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
                fullScreenMode = FullScreenMode.FullScreenWindow;
            };
        }

        public static int width => current.width;
        public static int height => current.height;
        public static Resolution currentResolution => current;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        /// <summary>The display's modes, smallest first.</summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate = 0)
        {
            current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate > 0 ? preferredRefreshRate : 60 };
            fullScreenMode = fullscreenMode;
        }
    }
}
