/*
 * Plays named sounds and playlist clips through an AudioSource on whatever GameObject the caller
 * passes, and sets mixer volumes. One persistent instance is kept; its Awake gives each theme its
 * own child holder object and, after a delay, plays the first theme on its holder. Every play call
 * looks up its entry by name and returns silently when none matches. Otherwise it reuses the
 * target's AudioSource or adds one, copies the entry's settings onto it and restarts playback, so
 * a target plays one clip at a time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioMixer audioMixer;

    [SerializeField] private Theme[] themes;

    [SerializeField] private SoundBase[] sounds;

    [SerializeField] private PlaylistBase[] playlists;

    #region Singleton

    public static AudioManager Instance { get; private set; }

    public Theme[] Themes { get => themes; }

    private void Awake()
    {
        // A second manager destroys its whole GameObject and returns before making holders or
        // starting the theme, so only the first instance does either.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        foreach (Theme theme in themes)
        {
            var soundHolder = new GameObject
            {
                name = $"{theme.ThemeBase.SoundName}-Theme"
            };
            // Parenting the holders under the manager lets them survive scene loads along with it
            // through DontDestroyOnLoad below.
            soundHolder.transform.parent = gameObject.transform;
        
            theme.AudioSourceObj = soundHolder;
        }

        DontDestroyOnLoad(gameObject);
        StartCoroutine(PlayStartTheme());
    }

    #endregion

    private IEnumerator PlayStartTheme()
    {
        // WaitForSeconds counts scaled time, so the theme starts 7.1 game seconds after Awake and
        // stalls while Time.timeScale is 0; themes needs at least one entry, and its sound name
        // must match an entry in sounds or nothing plays.
        yield return new WaitForSeconds(7.1f);
        PlaySound(themes[0].AudioSourceObj, themes[0].ThemeBase.SoundName);
    }

    public void PlaySound(GameObject target, string soundName)
    {
        SoundBase s = Array.Find(sounds, sound => sound.SoundName == soundName);

        if (s == null)
        {
            return;
        }

        var audioSource = target.GetComponent<AudioSource>();
        if (!audioSource) audioSource = target.AddComponent<AudioSource>();

        audioSource.clip = s.AudioClip;
        audioSource.outputAudioMixerGroup = s.AudioMixerGroup;
        audioSource.volume = s.Volume;
        audioSource.pitch = s.Pitch;
        audioSource.spatialBlend = s.SpatialBlend;
        audioSource.loop = s.Loop;

        audioSource.Play();
    }

    /// <summary>
    /// Same as the overload above, except the caller's pitch replaces the entry's own pitch.
    /// </summary>
    public void PlaySound(GameObject target, string soundName, float pitch)
    {
        SoundBase s = Array.Find(sounds, sound => sound.SoundName == soundName);

        if (s == null)
        {
            return;
        }

        var audioSource = target.GetComponent<AudioSource>();
        if (!audioSource) audioSource = target.AddComponent<AudioSource>();

        audioSource.clip = s.AudioClip;
        audioSource.outputAudioMixerGroup = s.AudioMixerGroup;
        audioSource.volume = s.Volume;
        audioSource.pitch = pitch;
        audioSource.spatialBlend = s.SpatialBlend;
        audioSource.loop = s.Loop;

        audioSource.Play();
    }

    public void PlayRandomSoundFromPlaylist(GameObject target, string playlistName, float pitch = 1f)
    {
        PlaylistBase p = Array.Find(playlists, playlist => playlist.PlaylistName == playlistName);

        if (p == null)
        {
            return;
        }

        var audioSource = target.GetComponent<AudioSource>();
        if (!audioSource) audioSource = target.AddComponent<AudioSource>();

        // Random.Range with int bounds excludes the upper one, so with 4 clips the index is 0 to
        // 3.
        audioSource.clip = p.AudioClips[UnityEngine.Random.Range(0, p.AudioClips.Length)];
        audioSource.outputAudioMixerGroup = p.AudioMixerGroup;
        audioSource.volume = p.Volume;
        audioSource.pitch = pitch;
        audioSource.spatialBlend = p.SpatialBlend;
        audioSource.loop = p.Loop;
        // Playlist sounds carry up to 20 units, and the playlist's own curve is then set as the
        // custom rolloff curve.
        audioSource.maxDistance = 20f;
        audioSource.rolloffMode = AudioRolloffMode.Linear;
        audioSource.SetCustomCurve(AudioSourceCurveType.CustomRolloff, p.Curve);

        audioSource.Play();
    }

    public void PlaySoundFromPlaylist(GameObject target, string playlistName, int index, float pitch = 1f)
    {
        PlaylistBase p = Array.Find(playlists, playlist => playlist.PlaylistName == playlistName);

        if (p == null)
        {
            return;
        }

        var audioSource = target.GetComponent<AudioSource>();
        if (!audioSource) audioSource = target.AddComponent<AudioSource>();

        // index is zero-based into the playlist's clips.
        audioSource.clip = p.AudioClips[index];
        audioSource.outputAudioMixerGroup = p.AudioMixerGroup;
        audioSource.volume = p.Volume;
        audioSource.pitch = pitch;
        audioSource.spatialBlend = p.SpatialBlend;
        audioSource.loop = p.Loop;
        audioSource.maxDistance = 20f;
        audioSource.rolloffMode = AudioRolloffMode.Linear;
        audioSource.SetCustomCurve(AudioSourceCurveType.CustomRolloff, p.Curve);

        audioSource.Play();
    }

    public IEnumerator FadeSound(GameObject target)
    {
        var source = target.GetComponent<AudioSource>();
        if (!source)
        {
            yield break;
        }

        // Each frame takes 0.005 off the volume, so a fade from 1.0 lasts 200 frames, about 3.3
        // seconds at 60 frames per second; the caller must run this with StartCoroutine.
        while (source.volume > 0f)
        {
            source.volume -= 0.005f;
            yield return null;
        }

        source.Stop();
    }

    public void SetVolume(string mixerGroupName, float volume)
    {
        // The mixer takes decibels: 20 times log10 turns 1 into 0 dB and 0.5 into about -6 dB,
        // while 0, whose logarithm is negative infinity, is mapped to -80 dB instead.
        if (volume == 0)
        {
            audioMixer.SetFloat(mixerGroupName, -80f);
        }
        else
        {
            audioMixer.SetFloat(mixerGroupName, Mathf.Log10(volume) * 20);
        }
    }
}
