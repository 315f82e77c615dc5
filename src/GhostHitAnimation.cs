/*
 * On a hit, spins the ghost around Z by the configured degrees and punches its scale at the same
 * time; Stop completes every tween on the transform.
 */
using UnityEngine;
using DG.Tweening;

public class GhostHitAnimation : AnimationBase
{
    public override void Play()
    {
        transform.DORotate(new Vector3(0, 0, data.GhostHitRotationAmount), data.GhostHitRotationDuration, RotateMode.FastBeyond360)
                 .SetEase(data.GhostHitRotationEase);

        transform.DOPunchScale(Vector3.one * data.GhostHitPunchAmount, data.GhostHitPunchDuration, 10, 1)
                 .From().SetEase(data.GhostHitPunchEase);
    }

    public override void Stop()
    {
        transform.DOComplete();
    }
}
