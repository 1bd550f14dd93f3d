// Stand-in for the Unity engine (UnityEngine.Audio.AudioMixerGroup), not the engine itself: a named group of an
// AudioMixer that audio sources can be routed through.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
