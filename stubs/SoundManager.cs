// Stand-in for the third-party SoundManager audio package: plays sound effects by name
// (Resources.Load<AudioClip>) or by clip on one AudioSource of its own, and mutes them all.
using System;
using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    // The one source; its mute flag is the mute state.
    static SoundManager _instance;
    static AudioSource _source;

    public static void PlaySFX(string name)
    {
        PlaySFX(name, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
    }

    // One source and no mixer: delay, volume, pitch, location and ducking are not used (callers pass none).
    public static void PlaySFX(string name, bool loop, float delay, float volume, float pitch, Vector3 location,
        Action callback, SoundDuckingSetting ducking, float duckVolume, float duckPitch)
    {
        Play(Resources.Load<AudioClip>(name), loop, callback);
    }

    // Plays the clip unless muted; onEnd runs when a non-looping clip has played its length.
    public static void Play(AudioClip clip, bool loop, Action onEnd)
    {
        AudioSource source = Source();
        if (source.mute)
        {
            return;
        }
        source.clip = clip;
        source.loop = loop;
        source.Play();
        if (!loop && onEnd != null)
        {
            _instance.StartCoroutine(CallAfter(clip != null ? clip.length : 0f, onEnd));
        }
    }

    public static void Mute()
    {
        Mute(true);
    }

    public static void Mute(bool mute)
    {
        Source().mute = mute;
    }

    static IEnumerator CallAfter(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    // The source, made on first use and kept across scenes.
    static AudioSource Source()
    {
        if (_source == null)
        {
            GameObject holder = new GameObject("SoundManager");
            DontDestroyOnLoad(holder);
            _instance = holder.AddComponent<SoundManager>();
            _source = holder.AddComponent<AudioSource>();
        }
        return _source;
    }
}
