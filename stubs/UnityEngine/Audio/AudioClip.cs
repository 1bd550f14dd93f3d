// Stand-in for the Unity engine (UnityEngine.AudioClip), not the engine itself: a named sound of a length; no
// samples are kept. Whoever builds a scene makes one with Unity's AudioClip.Create, e.g.
// AudioClip.Create("Jump", 44100, 1, 44100, false) for a 1-second clip.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }

        /// <summary>The length in seconds (samples / frequency).</summary>
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }
}
