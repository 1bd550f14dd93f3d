// Stand-in for the Kongregate/Kartridge SDK (Kongregate.KartridgeBindings), not the SDK itself: the service cannot be
// reached here, so this keeps one signed-in local user and the submitted stats in memory, delivers the SDK events
// during KongregateAPI_Update, and answers the high-score addresses (read through UnityEngine.WWW) from those stats.
// EngineHost.Reset clears it all.
using System;
using System.Collections.Generic;

namespace Kongregate
{
    public static class KartridgeBindings
    {
        public delegate void KongregateEventListener(string name, string payload);

        const string HighScoresUrl = "https://api.kongregate.com/api/high_scores/";
        const string LocalUsername = "Player";
        const uint LocalUserId = 1;

        /// <summary>The service's high-score boards: board id to the stat whose best values it lists.</summary>
        static readonly Dictionary<int, string> boards = new Dictionary<int, string>
        {
            { 136312, "Roguelite" }, { 136317, "Boneyard Endless" }, { 136318, "Factory Endless" },
            { 136319, "Pusworks Endless" }, { 136320, "Labs Endless" }, { 136321, "Inferno Endless" },
        };

        static readonly Dictionary<string, long> stats = new Dictionary<string, long>();
        static readonly Queue<KeyValuePair<string, string>> events = new Queue<KeyValuePair<string, string>>();
        static KongregateEventListener listener;
        static bool initialized;

        static KartridgeBindings()
        {
            UnityEngine.EngineHost.Resetting += () =>
            {
                stats.Clear();
                KongregateAPI_Shutdown();
                listener = null;
            };
        }

        /// <summary>Already running inside Kartridge: no restart is ever needed.</summary>
        public static bool KongregateAPI_RestartWithKartridgeIfNeeded(uint gameId) => false;

        /// <summary>Signs the local user in; the "user" and "auth_token" events follow on the next update.</summary>
        public static bool KongregateAPI_Initialize(string settingsJson)
        {
            initialized = true;
            events.Enqueue(new KeyValuePair<string, string>("user", "{\"user_id\":" + LocalUserId + "}"));
            events.Enqueue(new KeyValuePair<string, string>("auth_token", "{}"));
            if (!UnityEngine.WWW.Responders.Contains(AnswerHighScores)) UnityEngine.WWW.Responders.Add(AnswerHighScores);
            return true;
        }

        public static void KongregateAPI_SetEventListener(KongregateEventListener eventListener) => listener = eventListener;

        public static void KongregateAPI_Shutdown()
        {
            initialized = false;
            events.Clear();
        }

        /// <summary>Delivers the pending events to the listener.</summary>
        public static void KongregateAPI_Update()
        {
            while (initialized && events.Count > 0)
            {
                var e = events.Dequeue();
                listener?.Invoke(e.Key, e.Value);
            }
        }

        public static string KongregateServices_GetUsername() => initialized ? LocalUsername : "";
        public static uint KongregateServices_GetUserId() => initialized ? LocalUserId : 0;
        public static string KongregateServices_GetGameAuthToken() => initialized ? "local-" + LocalUserId : "";

        /// <summary>Keeps the best value submitted for each stat (high-score stats are "max" stats).</summary>
        public static void KongregateStats_Submit(string stat, long value)
        {
            if (!stats.TryGetValue(stat, out long best) || value > best) stats[stat] = value;
        }

        /// <summary>
        /// Answers high_scores/lifetime/{board}.json and high_scores/friends/{board}/{user}.json with the local user's
        /// best value, if any; any other address is not this service's (null).
        /// </summary>
        static string AnswerHighScores(string url)
        {
            if (url == null || !url.StartsWith(HighScoresUrl)) return null;
            string[] parts = url.Substring(HighScoresUrl.Length).Replace(".json", "").Split('/');
            if (parts.Length < 2 || (parts[0] != "lifetime" && parts[0] != "friends") || !int.TryParse(parts[1], out int board)) return null;

            string entries = "";
            if (boards.TryGetValue(board, out string stat) && stats.TryGetValue(stat, out long score))
            {
                entries = "{\"level\":1,\"username\":\"" + LocalUsername + "\",\"avatar_url\":\"\",\"score\":" + score + "}";
            }
            return "{\"" + parts[0] + "_scores\":[" + entries + "]}";
        }
    }
}
