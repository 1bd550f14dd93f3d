// Stand-in for the Unity engine (UnityEngine.Audio.AudioMixer), not the engine itself: plays nothing, but keeps the
// values set on its exposed parameters. Having no asset to define its groups, it holds one group for each name it is
// asked for.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        /// <summary>The value last set for name; false (value 0) when it was never set.</summary>
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);

        /// <summary>The group named subPath (made on first request).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!groups.TryGetValue(subPath, out var group))
                groups[subPath] = group = new AudioMixerGroup { name = subPath };
            return new[] { group };
        }
    }
}
