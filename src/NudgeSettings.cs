/*
 * Holds the nudge highlight's display time, blink count, colour fade time and background colour.
 */
using System;
using UnityEngine;

[Serializable]
public class NudgeSettings
{
    public NudgeSettings()
    {
    }

    [Header("Visual Settings")]
    [Header("Sprite Info")]
    public float TimeToShowBestNudge = 2f;

    public int NumBlinks = 2;

    public float TimeForColorToTransition = .2f;
    public Color BGColorWhileInBestNudge = Color.white;
}
