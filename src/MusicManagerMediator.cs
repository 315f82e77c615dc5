/*
 * Plays music tracks and one-shot sound effects when strange signals fire, and applies mute
 * toggles to BESetting and the injected MusicManagerSettings, persisting them to PlayerPrefs.
 * OnRegister hooks every signal and caches clips from the view at once, but per-noise volume and
 * pitch are built only when StartupFinishedSignal fires. MusicPlay and MusicStop only flip
 * _bgMusicOn for background music, and Update eases the background and reel sources toward target
 * volumes each frame. Effects go through a pool of AudioSource components that grows when every
 * pooled source is busy.
 */
using System;
using System.Collections.Generic;
using BE;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// Deprecated, use AudioService instead
/// </summary>
[Obsolete]
public class MusicManagerMediator : Mediator
{
    // Views
    [Inject]
    public MusicManagerView View { get; set; }

    // Signals
    [Inject]
    public StartupFinishedSignal StartupFinishedSignal { get; set; }

    [Inject]
    public PlayNoiseSignal PlayNoiseSignal { get; set; }

    [Inject]
    public PlayMusicSignal PlayMusicSignal { get; set; }

    [Inject]
    public StopMusicSignal StopMusicSignal { get; set; }

    [Inject]
    public MusicManagerSettings Settings { get; set; }

    [Inject]
    public MuteMusicSignal MuteMusicSignal { get; set; }

    [Inject]
    public MuteAudioSignal MuteAudioSignal { get; set; }

    [Inject]
    public MuteCrowdSignal MuteCrowdSignal { get; set; }

    // State
    private bool _reelOn;
    /// <summary>
    /// Set last in OnRegister and cleared first in OnRemove; while false Update returns at once, so
    /// the fades never touch View before injection.
    /// </summary>
    private bool m_loaded;
    /// <summary>
    /// One-shot effect sources added to this GameObject; a source is reused once it stops playing.
    /// </summary>
    private List<AudioSource> _audioSourcePool = new List<AudioSource>();
    /// <summary>
    /// Built by PopulateSettings and empty until StartupFinishedSignal fires, so earlier effects
    /// play at Settings.NoiseVolume and pitch 1.
    /// </summary>
    private Dictionary<Noises, NoiseDataServer> _noiseSettings = new Dictionary<Noises, NoiseDataServer>();
    /// <summary>
    /// Clip per noise type, rebuilt from View.NoiseData during OnRegister.
    /// </summary>
    private Dictionary<Noises, NoiseData> _audioClips = new Dictionary<Noises, NoiseData>();

    /// <summary>
    /// BEAudioManager's music starts only when BESetting.MusicVolume is nonzero; OnMuteMusic stores
    /// 0 there when muting.
    /// </summary>
    void Start()
    {
        if (BE.BESetting.MusicVolume != 0)
        {
            BE.BEAudioManager.MusicPlay();
        }
    }
    
    /// <summary>
    /// Read by Update: true fades the background toward an audible level, false fades it to 0.
    /// </summary>
    private bool _bgMusicOn = true;
    public void Update()
    {
        if (!m_loaded)
        {
            return;
        }
        
        if (_reelOn)
        {
            // A step moves Time.deltaTime times the rate of the remaining gap; at 60 fps rate 10
            // lifts reel volume from 0 to about 0.17 toward 1 in one frame, while rate 2 covers
            // about 3 percent. During reels the background ducks to BGMusicVolumeDuringReels.
            View.ReelMusic.volume = Mathf.Lerp(View.ReelMusic.volume, Settings.MusicVolume, Time.deltaTime * 10);
            if (_bgMusicOn)
            {
                View.BgMusic.volume = Mathf.Lerp(View.BgMusic.volume, Settings.BGMusicVolumeDuringReels, Time.deltaTime * 2);
            }
        }
        else
        {
            View.ReelMusic.volume = Mathf.Lerp(View.ReelMusic.volume, 0, Time.deltaTime * 2);
            if (_bgMusicOn)
            {
                View.BgMusic.volume = Mathf.Lerp(View.BgMusic.volume, Settings.MusicVolume, Time.deltaTime * 2);
            }
        }
        
        // A cleared _bgMusicOn wins over both branches above and fades the background to 0.
        if (!_bgMusicOn)
        {
            View.BgMusic.volume = Mathf.Lerp(View.BgMusic.volume, 0, Time.deltaTime * 2);
        }
    }

    /// <summary>
    /// Clips can be cached now because View is already injected, while per-noise settings wait for
    /// StartupFinishedSignal.
    /// </summary>
    public override void OnRegister()
    {
        PlayNoiseSignal.AddListener(SoundPlay);
        PlayMusicSignal.AddListener(MusicPlay);
        StopMusicSignal.AddListener(MusicStop);
        PopulateAudioClips();
        StartupFinishedSignal.AddListener(PopulateSettings);
        MuteMusicSignal.AddListener(OnMuteMusic);
        MuteAudioSignal.AddListener(OnMuteAudio);
        MuteCrowdSignal.AddListener(OnMuteCrowd);
        m_loaded = true;
        base.OnRegister();
    }

    /// <summary>
    /// Removes the same seven listeners OnRegister added.
    /// </summary>
    public override void OnRemove()
    {
        m_loaded = false;
        PlayNoiseSignal.RemoveListener(SoundPlay);
        PlayMusicSignal.RemoveListener(MusicPlay);
        StopMusicSignal.RemoveListener(MusicStop);
        StartupFinishedSignal.RemoveListener(PopulateSettings);
        MuteMusicSignal.RemoveListener(OnMuteMusic);
        MuteAudioSignal.RemoveListener(OnMuteAudio);
        MuteCrowdSignal.RemoveListener(OnMuteCrowd);
        base.OnRemove();
    }

    /// <summary>
    /// The flag means unmute: true stores 100 and 1 and restarts BEAudioManager's background source
    /// if idle; false stores 0 and stops it. Only the BESetting value is persisted, and a 0 there
    /// makes MusicPlay and MusicStop return early.
    /// </summary>
    private void OnMuteMusic(bool unmute)
    {
        BE.BESetting.MusicVolume = unmute ? 100 : 0;
        Settings.MusicVolume = unmute ? 1 : 0;
        if (unmute)
        {
            if (!BEAudioManager.instance.AudioSourceBGM.isPlaying)
            {
                BEAudioManager.instance.AudioSourceBGM.Play();
            }
        }
        else
        {
            BEAudioManager.instance.AudioSourceBGM.Stop();
        }
        PlayerPrefs.SetInt("MusicVolume", BE.BESetting.MusicVolume);
    }

    /// <summary>
    /// A 0 stored here makes both SoundPlay overloads return early.
    /// </summary>
    private void OnMuteAudio(bool unmute)
    {
        BE.BESetting.SoundVolume = unmute ? 100 : 0;
        Settings.NoiseVolume = unmute ? 1 : 0;
        PlayerPrefs.SetInt("SoundVolume", BE.BESetting.SoundVolume);
    }
    
    /// <summary>
    /// Crowd volume is only stored and persisted; nothing in this class reads it.
    /// </summary>
    private void OnMuteCrowd(bool unmute)
    {
        BE.BESetting.CrowdVolume = unmute ? 100 : 0;
        Settings.CrowdVolume = unmute ? 1 : 0;
        PlayerPrefs.SetInt("CrowdVolume", BE.BESetting.CrowdVolume);
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if two NoiseData entries share a noiseType.
    /// </summary>
    public void PopulateAudioClips()
    {
        // Cache noise data
        _audioClips = new Dictionary<Noises, NoiseData>();
        for (int i = 0; i < View.NoiseData.Count; ++i)
        {
            _audioClips.Add(View.NoiseData[i].noiseType, View.NoiseData[i]);
        }
    }
    
    /// <summary>
    /// List.Find takes the first entry with the same noiseType; a noise with none gets a default
    /// NoiseDataServer (multiplier 1, pitch 1 to 1), and the indexer lets a repeated type overwrite
    /// instead of throw.
    /// </summary>
    public void PopulateSettings()
    {
        _noiseSettings = new Dictionary<Noises, NoiseDataServer>();
        for(int i =0; i < View.NoiseData.Count; ++i)
        {
            var noiseData = View.NoiseData[i];
            var ourType = noiseData.noiseType;
            var noiseServerData = Settings.NoiseSettings.Find(val => val.noiseType == ourType);
            _noiseSettings[ourType] = noiseServerData == null ? new NoiseDataServer() : noiseServerData;
        }
    }
    
    /// <summary>
    /// Unity's bool conversion treats null as false, so when every pooled source is playing a new
    /// non-looping AudioSource is added and pooled, for example a fourth while three effects
    /// overlap.
    /// </summary>
    public AudioSource GetPooledAudioSource()
    {
        AudioSource freeSource = _audioSourcePool.Find(s => !s.isPlaying);
        if(!freeSource)
        {
            freeSource = gameObject.AddComponent<AudioSource>();
            freeSource.loop = false;
            _audioSourcePool.Add(freeSource);
        }

        return freeSource;
    }

    public void SoundPlay(Noises noise)
    {
        if (BE.BESetting.SoundVolume == 0)
        {
            return;   
        }
        
        AudioSource audioSource = GetPooledAudioSource();
        audioSource.volume = Settings.NoiseVolume;
        audioSource.pitch = 1.0f; // reset pitch

        NoiseDataServer noiseSetting = null;
        // Volume becomes NoiseVolume times VolumeMulti, e.g. 1 x 0.5 = 0.5; PlayOneShot uses the
        // source's volume and pitch.
        if (_noiseSettings.TryGetValue(noise, out noiseSetting))
        {
            // Change the volume 
            audioSource.volume *= noiseSetting.VolumeMulti;
            // Pitch is drawn between PitchRange[0] and PitchRange[1].
            audioSource.pitch = UnityEngine.Random.Range(noiseSetting.PitchRange[0], noiseSetting.PitchRange[1]);
        }

        NoiseData data = null;
        // A noise without a cached clip plays nothing.
        if (_audioClips.TryGetValue(noise, out data))
        {
            AudioClip audioClip = data.AudioClip;
            audioSource.PlayOneShot(audioClip);
        }
    }

    /// <summary>
    /// Skips the volume and pitch setup, so the reused source keeps what its last noise left on it.
    /// </summary>
    public void SoundPlay(AudioClip clip)
    {
        if (BE.BESetting.SoundVolume == 0)
        {
            return;   
        }

        if (clip == null)
            return;

        AudioSource audioSource = GetPooledAudioSource();
        audioSource.PlayOneShot(clip);
    }

    private AudioSource GetAudioSource(Music music)
    {
        AudioSource audioSource;
        switch (music)
        {
            case Music.BG_MUSIC:
                audioSource = View.BgMusic;
                break;
            case Music.REELS_MUSIC:
                audioSource = View.ReelMusic;
                break;
            // REELS_MUSIC and BEST_RESULT_MUSIC share View.ReelMusic, so playing, stopping or
            // fading one acts on the other's source; unknown values use the background source.
            case Music.BEST_RESULT_MUSIC:
                audioSource = View.ReelMusic;
                break;
            case Music.ALARM:
                audioSource = View.AlarmMusic;
                break;
            default:
                audioSource = View.BgMusic;
                break;
        }

        return audioSource;
    }

    public void MusicPlay(Music music)
    {
        if (BE.BESetting.MusicVolume == 0)
        {
            return;
        }

        var audioSource = GetAudioSource(music);

        // Background music is never started here; Update fades it in.
        if (music == Music.BG_MUSIC)
        {
            _bgMusicOn = true;
            return;
        }
        // Reel music also sets _reelOn and a random pitch from 0.95 to 1.2.
        if (music == Music.REELS_MUSIC)
        {
            _reelOn = true;
            audioSource.pitch = UnityEngine.Random.Range(0.95f, 1.2f);
        }
        // A source still playing gets its volume snapped back to Settings.MusicVolume, undoing a 0
        // that MusicStop may have set.
        if (audioSource.isPlaying)
        {
            audioSource.volume = Settings.MusicVolume;
        }
        else
        {
            audioSource.Play();
        }
    }

    /// <summary>
    /// Reports the source's real state, so for BG_MUSIC it ignores _bgMusicOn.
    /// </summary>
    public bool MusicIsPlaying(Music music)
    {
        var audioSource = GetAudioSource(music);
        return audioSource.isPlaying;
    }

    public void MusicStop(Music music)
    {
        if (BE.BESetting.MusicVolume == 0)
        {
            return;
        }
        var audioSource = GetAudioSource(music);

        if (music == Music.REELS_MUSIC)
        {
            _reelOn = false;
        }

        if (music == Music.BG_MUSIC)
        {
            _bgMusicOn = false;
            return;
        }
        
        // Reel music always falls to Stop; other tracks still playing are only set to volume 0 and
        // keep running, so a later MusicPlay restores them at their current position.
        if (audioSource.isPlaying && music != Music.REELS_MUSIC)
        {
            audioSource.volume = 0;
        }
        else
        {
            audioSource.Stop();
        }
    }
}
