/*
 * Central audio player that survives scene loads. Muting and pausing switch between on and off
 * mixer snapshots, based on the volumes in GameSettings. Separate volume values, normalized
 * between MinVolume and MaxVolume, are applied to a looping music source and to one effect source
 * per clip. One-shot clips requested by name go through the serialized _audio source.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

public class SoundManager : MonoSingleton<SoundManager>
{
    #region Effects
    [SerializeField]
    private AudioSource _audio = default;
    [SerializeField]
    private AudioMixerSnapshot _musicOn = default;
    [SerializeField]
    private AudioMixerSnapshot _musicOff = default;
    [SerializeField]
    private AudioMixerSnapshot _soundOn = default;
    [SerializeField]
    private AudioMixerSnapshot _soundOff = default;
    [SerializeField]
    private AudioClip _boxBreak = default;
    [SerializeField]
    private AudioClip _zombie = default;
    [SerializeField]
    private AudioClip _gas = default;
    [SerializeField]
    private AudioClip _coin = default;
    /// <summary>
    /// Set only while a channel is muted by PauseMusic.
    /// </summary>
    private bool _isMusicPaused = false;
    private bool _isSoundPaused = false;
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Play(AudioClip clip)
    {
        _audio.PlayOneShot(clip);
    }

    public void Play(ClipName clipName)
    {
        // None plays nothing; the other names map to their serialized clips.
        if (clipName == ClipName.None)
            return;
        
        AudioClip clip = null;

        switch (clipName)
        {
            case ClipName.Box:
                clip = _boxBreak;
                break;
            case ClipName.Gas:
                clip = _gas;
                break;
            case ClipName.Zombie:
                clip = _zombie;
                break;
            case ClipName.Coin:
                clip = _coin;
                break;
        }
        
        Play(clip);
    }
    
    public void RefreshSnapshot()
    {
        // Snapshots transition in 0.01 seconds, so each change is effectively immediate.
        if (GameSettings.Instance.MusicVolume <= 0)
        {
            _musicOff.TransitionTo(0.01f);
        }
        else
        {
            _musicOn.TransitionTo(0.01f);
        }

        if (GameSettings.Instance.SfxVolume <= 0)
        {
            _soundOff.TransitionTo(0.01f);
        }
        else
        {
            _soundOn.TransitionTo(0.01f);
        }
    }

    public void PauseMusic()
    {
        // Only channels that are currently on are muted and flagged, so unpausing never turns on a
        // channel the player switched off.
        if (GameSettings.Instance.MusicVolume > 0)
        {
            _isMusicPaused = true;
            _musicOff.TransitionTo(0.01f);
        }

        if (GameSettings.Instance.SfxVolume > 0)
        {
            _isSoundPaused = true;
            _soundOff.TransitionTo(0.01f);
        }
    }

    /// <summary>
    /// Restores music only; sound effects muted by PauseMusic stay off until UnpauseMusic runs.
    /// </summary>
    public void Unpause()
    {
        if (GameSettings.Instance.MusicVolume > 0)
        {
            if (_isMusicPaused)
            {
                _musicOn.TransitionTo(0.01f);
            }

            _isMusicPaused = false;
        }
    }

    /// <summary>
    /// Restores both channels that PauseMusic muted and clears their pause flags.
    /// </summary>
    public void UnpauseMusic()
    {
        if (GameSettings.Instance.MusicVolume > 0)
        {
            if (_isMusicPaused)
            {
                _musicOn.TransitionTo(0.01f);
            }

            _isMusicPaused = false;
        }
        if (GameSettings.Instance.SfxVolume > 0)
        {
            if (_isSoundPaused)
            {
                _soundOn.TransitionTo(0.01f);
            }

            _isSoundPaused = false;
        }
    }
    public void SwitchMuicSnapshot()
    {
        // Toggles the stored volume between 0 and 1 and saves the settings JSON straight away.
        bool isMusicOff = GameSettings.Instance.MusicVolume <= 0;
        if (isMusicOff)
        {
            _musicOn.TransitionTo(0.01f);
            GameSettings.Instance.MusicVolume = 1;
        }
        else
        {
            _musicOff.TransitionTo(0.01f);
            GameSettings.Instance.MusicVolume = 0;
        }
        GameSettings.Instance.SaveFromJSON(GameSettings.SavedSettingsPath); 
    }

    public void SwitchSoundSnapshot()
    {
        bool isSoundOff = GameSettings.Instance.SfxVolume <= 0;
        if (isSoundOff)
        {
            _soundOn.TransitionTo(0.01f);
            GameSettings.Instance.SfxVolume = 1;
        }
        else
        {
            _soundOff.TransitionTo(0.01f);
            GameSettings.Instance.SfxVolume = 0;
        }
        GameSettings.Instance.SaveFromJSON(GameSettings.SavedSettingsPath);
    }
    #endregion
    
    public float MinVolume
    {
        get
        {
            return _minVolume;
        }
        set
        {
            _minVolume = value;
        }
    }

    public float MaxVolume
    {
        get
        {
            return _maxVolume;
        }
        set
        {
            _maxVolume = value;
        }
    }

    public float MusicVolume
    {
        get
        {
            // Returns the raw volume normalized to 0..1, so min 0, max 10 and raw 5 give 0.5; the
            // setter stores the raw value and applies the normalized one to the music source.
            return Mathf.InverseLerp(_minVolume, _maxVolume, _musicVolume);
        }
        set
        {
            UpdateMusicVolume(value);
        }
    }

    public float SfxVolume
    {
        get
        {
            return Mathf.InverseLerp(_minVolume, _maxVolume, _sfxVolume);
        }
        set
        {
            UpdateSFXVolume(value);
        }
    }

    AudioSource musicSource;
    float _minVolume;
    float _maxVolume = 1.0f;
    float _musicVolume = 1.0f;
    float _sfxVolume = 1.0f;
    /// <summary>
    /// Caches one AudioSource per clip, added to this object the first time that clip plays.
    /// </summary>
    Dictionary<AudioClip, AudioSource> sfxSource = new Dictionary<AudioClip, AudioSource>();
    public AudioSource MusicSource
    {
        get
        {
            // Created on first use as a looping source that does not play on awake.
            if (musicSource == null)
            {
                musicSource = gameObject.AddComponent<AudioSource>();
                musicSource.playOnAwake = false;
                musicSource.loop = true;
            }
            return musicSource;
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        MusicSource.clip = clip;
        MusicSource.Play();
    }

    public void PlaySFX(AudioClip clip)
    {
        AudioSource source;
        // Replaying a clip restarts its own source instead of layering a second copy; a new source
        // starts at the current normalized effects volume.
        if (!sfxSource.TryGetValue(clip, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.loop = false;
            source.volume = SfxVolume;
            sfxSource.Add(clip, source);
        }
        source.clip = clip;
        source.Play();
    }

    void UpdateMusicVolume(float volume)
    {
        _musicVolume = volume;
        MusicSource.volume = MusicVolume;
    }

    /// <summary>
    /// Applies the new normalized volume to every cached effect source; the volume of _audio is not
    /// changed here.
    /// </summary>
    void UpdateSFXVolume(float volume)
    {
        _sfxVolume = volume;
        for (int i = 0; i < sfxSource.Count; i++)
        {
            var item = sfxSource.ElementAt(i);
            item.Value.volume = SfxVolume;
        }
    }
}
