using UnityEngine;

/// <summary>
/// Base of the tween animations that read their timings and eases from a shared AnimationData asset.
/// </summary>
public abstract class AnimationBase : MonoBehaviour
{
    public AnimationData data;

    public abstract void Play();
    public abstract void Stop();
}
