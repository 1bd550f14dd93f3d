// Stand-in for the Unity engine (UnityEngine.AudioSource), not the engine itself: nothing is heard, but playback
// runs on the clock: after Play, isPlaying stays true and time advances (real time, times pitch) until the clip's
// length has passed (a looping source wraps) or Stop; a one-shot keeps isPlaying true for its clip's length.
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool playing;
        bool paused;
        float oneShotLeft;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float spatialBlend { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float time { get; set; }

        public bool isPlaying => (playing && !paused) || oneShotLeft > 0f;

        public void Play()
        {
            playing = clip != null;
            paused = false;
            time = 0f;
        }

        public void Stop()
        {
            playing = paused = false;
            oneShotLeft = 0f;
            time = 0f;
        }

        public void Pause() => paused = true;
        public void UnPause() => paused = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) oneShotLeft = Mathf.Max(oneShotLeft, clip.length);
        }

        internal override void EngineUpdate()
        {
            float step = EngineLoop.FrameLength * Mathf.Abs(pitch);
            if (oneShotLeft > 0f) oneShotLeft -= step;
            if (!playing || paused) return;
            if (clip == null) { Stop(); return; }
            time += step;
            if (time < clip.length - 1e-4f) return;
            if (loop && clip.length > 0f) time = Mathf.Max(0f, time - clip.length);
            else { playing = false; time = 0f; }
        }
    }
}
