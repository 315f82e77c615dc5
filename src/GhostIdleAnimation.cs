/*
 * Keeps a ghost floating: it bobs by a relative offset and grows toward an absolute scale, both
 * looping back and forth without end. Play calls Stop first, which kills both loops and restores
 * the position and scale cached in Start.
 */
using UnityEngine;
using DG.Tweening;

public class GhostIdleAnimation : AnimationBase
{
    private Vector3 _originalScale;
    private Vector3 _originalLoc;

    private void Start()
    {
        _originalScale = transform.localScale;
        _originalLoc = transform.localPosition;
    }

    public override void Play()
    {
        Stop();

        transform.DOLocalMove(data.GhostIdleMoveAmount, data.GhostIdleMoveDuration).SetEase(data.GhostIdleEase)
                 .SetRelative(true).SetLoops(-1, LoopType.Yoyo);

        transform.DOScale(data.GhostIdleScaleAmount, data.GhostIdleScaleDuration).SetEase(data.GhostIdleEase)
                 .SetLoops(-1, LoopType.Yoyo);
    }

    public override void Stop()
    {
        transform.DOKill(false);

        transform.localScale = _originalScale;
        transform.localPosition = _originalLoc;
    }
}
