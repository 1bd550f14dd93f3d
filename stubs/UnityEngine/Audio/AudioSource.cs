// Stand-in for the Unity engine (UnityEngine.AudioSource), not the engine itself: keeps the clip and settings it is
// given; nothing is heard.
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public void Play() { }

        public void Stop() { }
    }
}
