/*
 * Strange signal types for playing, stopping and muting music and effects, plus two commands that
 * apply an injected mute flag to BESetting and MusicManagerSettings and persist it in PlayerPrefs.
 */
using System;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

[Obsolete]
public class PlayNoiseSignal : Signal<Noises>{}

[Obsolete]
public class PlayMusicSignal : Signal<Music>{}

[Obsolete]
public class StopMusicSignal : Signal<Music>{}

[Obsolete]
public class MuteSignal : Signal<bool> {}

[Obsolete]
public class MuteSoundSignal : Signal<bool> {}

/// <summary>
/// Deprecated, use the AudioService instead
/// </summary>
[Obsolete]
public class MuteCommand : Command
{
    [Inject]
    public bool Muted { get; set; }

    [Inject]
    public MusicManagerSettings Settings { get; set; }

    /// <summary>
    /// Muted true stores 1 and false stores 0 in both BESetting.MusicVolume and
    /// Settings.MusicVolume; only the BESetting value goes to PlayerPrefs.
    /// </summary>
    public override void Execute()
    {
        BE.BESetting.MusicVolume = Muted ? 1 : 0;
        Settings.MusicVolume = Muted ? 1 : 0;
        PlayerPrefs.SetInt("MusicVolume", BE.BESetting.MusicVolume);
    }
}

/// <summary>
/// Deprecated, use the AudioService instead
/// </summary>
[Obsolete]
public class MuteSoundCommand : Command
{
    [Inject]
    public bool Muted { get; set; }

    [Inject]
    public MusicManagerSettings Settings { get; set; }

    public override void Execute()
    {
        // Same pattern as MuteCommand, for SoundVolume and NoiseVolume.
        BE.BESetting.SoundVolume = Muted ? 1 : 0;
        Settings.NoiseVolume = Muted ? 1 : 0;
        PlayerPrefs.SetInt("SoundVolume", BE.BESetting.SoundVolume);
    }
}
