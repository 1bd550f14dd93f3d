using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// One-shot sounds. Each plays on its own object, kept across scene loads and destroyed when the
/// clip has ended, through the mixer's "Sound" group (the SoundVolume that AudioMixerManager sets).
/// </summary>
public static class SoundManager
{
    public static void PlayAtPosition(Vector3 position, AudioClip clip, float volume = 1f)
    {
        var player = new GameObject("Sound: " + clip.name);
        player.transform.position = position;
        Object.DontDestroyOnLoad(player);
        var source = player.AddComponent<AudioSource>();
        source.outputAudioMixerGroup = MixerGroup("Sound");
        source.clip = clip;
        source.volume = volume;
        source.Play();
        Object.Destroy(player, clip.length);
    }

    /// <summary>
    /// The first group of the AudioMixerManager's mixer whose path matches name; null (straight
    /// to the listener) when there is no AudioMixerManager.
    /// </summary>
    internal static AudioMixerGroup MixerGroup(string name)
    {
        var manager = Object.FindObjectOfType<AudioMixerManager>();
        return manager == null ? null : manager.Mixer.FindMatchingGroups(name)[0];
    }
}
