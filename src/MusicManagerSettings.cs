/*
 * Holds volume levels and per-noise tuning read by the music mediator and pushes master volume to
 * Unity's AudioListener; SetData overwrites the inspector defaults from a string dictionary.
 */
using System;
using System.Collections.Generic;
using PlayFab.Json;
using UnityEngine;

/// <summary>
/// Deprecated, use the AudioService instead
/// </summary>
[Serializable]
[Obsolete("MusicManagerSettings is now decpreciated, Use the AudioService instead")]
public class MusicManagerSettings : MonoBehaviour
{
    public List<NoiseDataServer> NoiseSettings;
    public float MasterVolume = 1f;
    public float NoiseVolume = 1f;
    public float MusicVolume = 1f;
    public float CrowdVolume = 1f;
    public float BGMusicVolumeDuringReels = 0.2f;

    public void Start()
    {
        AudioListener.volume = MasterVolume;
    }

    /// <summary>
    /// The dictionary lookup throws on a missing key and float.Parse on a non-number. A stored
    /// Muted of 0 silences everything: MasterVolume 0.8 gives 0.8 when unmuted or absent, 0 when
    /// muted.
    /// </summary>
    internal void SetData(Dictionary<string, string> data)
    {
        NoiseVolume = float.Parse(data["NoiseVolume"]);
        MusicVolume = float.Parse(data["MusicVolume"]);
        MasterVolume = float.Parse(data["MasterVolume"]);

        int playerMuteValue = PlayerPrefs.HasKey("Muted") ? PlayerPrefs.GetInt("Muted") : 1;
        AudioListener.volume = MasterVolume * playerMuteValue;
        NoiseSettings = JsonWrapper.DeserializeObject<List<NoiseDataServer>>(data["NoiseSettings"]);
    }
}
