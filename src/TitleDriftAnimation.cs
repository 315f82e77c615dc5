/*
 * Drifts a title back and forth by a relative offset in an endless loop. Stop kills the tween,
 * drops the reference and resets the position, so Play always builds a fresh relative tween from
 * the resting position cached in Start.
 */
using UnityEngine;
using DG.Tweening;

public class TitleDriftAnimation : AnimationBase
{
    private Tween _tween;

    private Vector3 _originalLocation;

    private void Start()
    {
        _originalLocation = transform.localPosition;
    }

    public override void Play()
    {
        Stop();

        if(_tween == null)
        {
            _tween = transform.DOLocalMove(data.TitleDriftAmount, data.TitleDriftDuration)
                              .SetEase(data.TitleDriftEase)
                              .SetRelative(true).SetLoops(-1, LoopType.Yoyo);
        }

        _tween.Restart();
    }

    public override void Stop()
    {
        if(_tween != null)
        {
            _tween.Kill(false);
            _tween = null;
        }

        transform.localPosition = _originalLocation;
    }
}
