using System;

/// <summary>
/// Default values keep a noise unchanged when the server gives no data for it.
/// </summary>
[Serializable]
public class NoiseDataServer
{
    public Noises noiseType;
    public float VolumeMulti = 1f;
    public float[] PitchRange = new[] {1f, 1f};
}
