// Stand-in for the Unity engine (UnityEngine.Analytics.AnalyticsEvent), not the engine itself: analytics calls are
// accepted and record nothing.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void GameStart(IDictionary<string, object> eventData = null) { }
        public static void GameOver(int index, string name = null, IDictionary<string, object> eventData = null) { }
        public static void LevelStart(string name, IDictionary<string, object> eventData = null) { }
        public static void LevelComplete(string name, IDictionary<string, object> eventData = null) { }
        public static void LevelFail(string name, IDictionary<string, object> eventData = null) { }
        public static void Custom(string customEventName, IDictionary<string, object> eventData = null) { }
    }
}
