/*
 * Shakes the object's position with one reusable tween that Start builds and pauses, snapping to
 * whole values. Play completes any shake still running and then restarts it, so repeated calls
 * each begin a fresh shake.
 */
using UnityEngine;
using DG.Tweening;

public class ScreenShakeAnimation : AnimationBase
{
    private Tween _tween;

    private void Start()
    {
        _tween = transform.DOShakePosition(data.ScreenShakeDuration, data.ScreenShakeAmount, data.ScreenShakeVibrato,
                                           data.ScreenShakeRandomness, true)
                          .SetEase(data.ScreenShakeEase).SetAutoKill(false);

        _tween.Pause();
    }

    public override void Play()
    {
        Stop();

        _tween.Restart();
    }

    public override void Stop()
    {
        if(_tween.IsPlaying())
        {
            _tween.Complete();
        }
    }    
}
