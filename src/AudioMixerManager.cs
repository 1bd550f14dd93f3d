/*
 * Converts the three volume options into decibels and pushes them to the mixer, once when the
 * options store arrives and again before each options save.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixerManager : StoreConsumer<Options>
{
    public AudioMixer Mixer;

    /// <summary>
    /// A value of 1 gives 1 dB and 0.5 gives about -5 dB. Zero or less returns the -128 floor,
    /// which avoids taking Log10(0).
    /// </summary>
    private float FloatToDb(float f)
    {
        if (f <= 0f)
        {
            return -128f;
        }
        return 20f * Mathf.Log10(f) + 1f;
    }

    private void UpdateMixers(Options options)
    {
        Mixer.SetFloat("MasterVolume", FloatToDb(options.MasterVolume));
        Mixer.SetFloat("MusicVolume", FloatToDb(options.MusicVolume));
        Mixer.SetFloat("SoundVolume", FloatToDb(options.SoundVolume));
    }

    public override void InitializeStore(Options options)
    {
        UpdateMixers(options);
        options.BeforeSaving += (s,e) => UpdateMixers(options);
    }
}
