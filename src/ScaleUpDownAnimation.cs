/*
 * Bumps the object up to a multiple of its resting scale, then a completion callback scales it
 * back. Stop kills without completing, so that callback does not fire, and snaps the object to the
 * resting scale.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleUpDownAnimation : AnimationBase
{
    private Vector3 _originalScale;

    private void Start()
    {
        _originalScale = transform.localScale;
    }

    public override void Play()
    {
        Stop();

        transform.DOScale(_originalScale * data.BumpUpSize, data.BumpUpDuration).SetEase(data.BumpUpEase).OnComplete(TweenBack);
    }

    public override void Stop()
    {
        transform.DOKill(false);

        transform.localScale = _originalScale;
    }

    private void TweenBack()
    {
        transform.DOScale(_originalScale, data.BumpBackDuration).SetEase(data.BumpBackEase);
    }
}
