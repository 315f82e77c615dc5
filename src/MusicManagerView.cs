/*
 * References the three music AudioSources and noise clips that MusicManagerMediator plays and
 * mixes.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// Deprecated, use the AudioService instead
/// </summary>
[Obsolete("Music ManagerView is now decpreciated, Use the AudioService instead")]
public class MusicManagerView : View
{
    public AudioSource BgMusic;
    public AudioSource ReelMusic;
    public AudioSource AlarmMusic;
    public List<NoiseData> NoiseData;
}
