/*
 * Plays the game's music and sound effects. Music runs on one looping source; each effect gets a
 * source of its own, kept by clip name and reused. Clips are found by name among musicClips (filled
 * by Blackboard) or loaded from Resources "Music/<name>" and "Sounds/<name>". muteSfx and muteMusic
 * silence the sources and keep new ones from starting.
 */
using System.Collections;
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

public class SoundManager : PersistentSingleton<SoundManager>
{
    private const float FadeOutDuration = 1f;

    public List<AudioClip> musicClips = new List<AudioClip>();

    /// <summary>
    /// Clips loaded from Resources "Sounds/&lt;name&gt;", keyed by the name that was asked for. An
    /// entry whose clip has since become null is loaded again.
    /// </summary>
    private readonly Dictionary<string, AudioClip> sfxClips = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Each clip name gets one source, made on its first play and then kept. Replaying a clip
    /// restarts it on its own source rather than layering a second copy, while different clips play
    /// side by side.
    /// </summary>
    private readonly Dictionary<string, AudioSource> sfxSources = new Dictionary<string, AudioSource>();
    private AudioSource musicSource;
    private Coroutine fadeOut;
    private bool sfxMuted;
    private bool musicMuted;

    public bool muteSfx
    {
        get { return sfxMuted; }
        // Mutes or unmutes only the sources that already exist; sources made later copy sfxMuted.
        // While it is true, playSfx starts nothing, so effects asked for during the mute are not
        // heard after unmuting.
        set
        {
            sfxMuted = value;
            foreach (AudioSource source in sfxSources.Values)
                source.mute = value;
        }
    }

    public bool muteMusic
    {
        get { return musicMuted; }
        set
        {
            musicMuted = value;
            MusicSource.mute = value;
        }
    }

    /// <summary>
    /// Made on first use as a looping source that takes the current musicMuted, so a mute set
    /// before any music played still holds.
    /// </summary>
    private AudioSource MusicSource
    {
        get
        {
            if (musicSource == null)
            {
                musicSource = gameObject.AddComponent<AudioSource>();
                musicSource.loop = true;
                musicSource.mute = musicMuted;
            }
            return musicSource;
        }
    }

    #region Music

    /// <summary>
    /// Looks in musicClips first, then loads Resources "Music/&lt;name&gt;" and appends that clip
    /// so the next call finds it in the list. When neither has it, a warning is logged and whatever
    /// music is playing carries on.
    /// </summary>
    public void playMusic(string name, float volume = 1f)
    {
        AudioClip clip = musicClips.Find(c => c != null && c.name == name);
        if (clip == null)
        {
            clip = Resources.Load<AudioClip>("Music/" + name);
            if (clip == null)
            {
                Debugger.LogWarning("Music not found: " + name);
                return;
            }
            musicClips.Add(clip);
        }
        playMusic(clip, volume);
    }

    public void playMusic(AudioClip clip, float volume = 1f)
    {
        if (clip == null)
            return;
        // Cancels a running fade, which would otherwise keep lowering and then stop the new music.
        // Asking again for the clip that is already playing only changes its volume, so the track
        // does not restart.
        StopFade();
        if (MusicSource.isPlaying && MusicSource.clip == clip)
        {
            MusicSource.volume = volume;
            return;
        }
        MusicSource.clip = clip;
        MusicSource.volume = volume;
        MusicSource.Play();
    }

    public void stopMusic()
    {
        StopFade();
        MusicSource.Stop();
    }

    /// <summary>
    /// Lowers the music volume to nothing over a second, then stops it.
    /// </summary>
    public void fadeOutMusic()
    {
        if (!MusicSource.isPlaying)
            return;
        StopFade();
        fadeOut = StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        // The volume falls linearly from its start to zero over unscaled time, so the fade also
        // runs while Time.timeScale is 0. For example, from 0.8 it is 0.4 half a second in. Once
        // the music stops, the start volume is put back.
        float start = MusicSource.volume;
        for (float t = 0f; t < FadeOutDuration; t += Time.unscaledDeltaTime)
        {
            MusicSource.volume = start * (1f - t / FadeOutDuration);
            yield return null;
        }
        MusicSource.Stop();
        MusicSource.volume = start;
        fadeOut = null;
    }

    private void StopFade()
    {
        if (fadeOut != null)
        {
            StopCoroutine(fadeOut);
            fadeOut = null;
        }
    }

    #endregion

    #region Effects

    public void playSfx(string name, bool loop)
    {
        playSfx(name, 1f, loop);
    }

    public void playSfx(string name, float volume = 1f, bool loop = false)
    {
        AudioClip clip;
        if (!sfxClips.TryGetValue(name, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>("Sounds/" + name);
            if (clip == null)
            {
                Debugger.LogWarning("Sound not found: " + name);
                return;
            }
            sfxClips[name] = clip;
        }
        playSfx(clip, volume, loop);
    }

    public void playSfx(AudioClip clip, float volume = 1f, bool loop = false)
    {
        if (clip == null || sfxMuted)
            return;
        AudioSource source;
        if (!sfxSources.TryGetValue(clip.name, out source) || source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            sfxSources[clip.name] = source;
        }
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.mute = sfxMuted;
        source.Play();
    }

    public void stopSfxs()
    {
        foreach (AudioSource source in sfxSources.Values)
        {
            if (source != null)
                source.Stop();
        }
    }

    #endregion
}
