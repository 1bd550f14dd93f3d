using System.Collections;
using UnityEngine;

/// <summary>
/// Background music that carries on across scene loads. Two looping sources on one object kept
/// by DontDestroyOnLoad, played through the mixer's "Music" group (the MusicVolume that
/// AudioMixerManager sets); a cross-fade moves the volume from one to the other, and a new
/// cross-fade interrupts one in progress.
/// </summary>
public class MusicManager : MonoBehaviour
{
    const float FadeDuration = 1f;

    static MusicManager instance;

    AudioSource current;
    AudioSource previous;
    Coroutine fade;

    /// <summary>
    /// Fades from the current track to clip; a null clip fades to silence. restart: true starts
    /// clip from its beginning even when it is already the current track (levels and boss themes
    /// pass true); false, and the one-argument form, keep an already-playing clip going (menu,
    /// map, shop and successive arcade levels).
    /// </summary>
    public static void CrossFade(AudioClip clip, bool restart = false)
    {
        if (instance == null)
        {
            var go = new GameObject("MusicManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MusicManager>();
            instance.current = instance.AddSource();
            instance.previous = instance.AddSource();
        }
        instance.FadeTo(clip, restart);
    }

    AudioSource AddSource()
    {
        var source = gameObject.AddComponent<AudioSource>();
        source.loop = true;
        source.volume = 0f;
        return source;
    }

    void FadeTo(AudioClip clip, bool restart)
    {
        if (!restart && current.clip == clip)
        {
            return;
        }
        if (fade != null)
        {
            StopCoroutine(fade);
        }

        var next = previous;
        previous = current;
        current = next;
        current.Stop();
        current.outputAudioMixerGroup = SoundManager.MixerGroup("Music");
        current.clip = clip;
        current.volume = 0f;
        if (clip != null)
        {
            current.Play();
        }
        fade = StartCoroutine(Fade(previous, current));
    }

    IEnumerator Fade(AudioSource from, AudioSource to)
    {
        float fromVolume = from.volume;
        yield return CoroutineUtils.FrameIterator(FadeDuration, (time, t) =>
        {
            from.volume = fromVolume * (1f - t);
            to.volume = t;
            return true;
        });
        from.volume = 0f;
        from.Stop();
        to.volume = 1f;
        fade = null;
    }
}
