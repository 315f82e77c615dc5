using System;
using UnityEngine;

[Serializable]
public class NoiseData
{
    public Noises noiseType;
    public AudioClip AudioClip;
}
