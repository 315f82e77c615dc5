/*
 * Gives a button a press effect: it scales down to a fixed uniform size, then its completion
 * callback scales it back to the size cached in Start. Stop only acts while a tween is running,
 * killing it and restoring that size.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonPressAnimation : AnimationBase
{
    private Vector3 _originalScale;
    private Tween _currentTween;

    private void Start()
    {
        _originalScale = transform.localScale;
    }

    public override void Play()
    {
        Stop();

        _currentTween = transform.DOScale(data.PressDownToSize, data.PressDownDuration).SetEase(data.PressDownEase).OnComplete(PlayBackAnimation);
    }

    public override void Stop()
    {
        if(_currentTween != null && _currentTween.IsPlaying() == true)
        {
            _currentTween.Kill(false);
            transform.localScale = _originalScale;
        }
    }

    private void PlayBackAnimation()
    {
        _currentTween = transform.DOScale(_originalScale, data.PressBackDuration).SetEase(data.PressBackEase);
    }
}
