/*
 * Slides a popup to EndPositionLocal and back with one paused, reusable tween built in Start.
 * _shown tracks the state: the first Play moves the popup out, and the next plays the tween
 * backwards to its start.
 */
using UnityEngine;
using DG.Tweening;

public class PopupAnimation : AnimationBase
{
    public Vector3 EndPositionLocal;

    private Tween _tween;

    private bool _shown;

    private void Start()
    {
        _tween = transform.DOLocalMove(EndPositionLocal, data.PopupMoveDuration).SetEase(data.PopupMoveEase).SetAutoKill(false);
        _tween.Pause();
    }

    public override void Play()
    {
        Stop();

        if(_shown == true)
        {
            _tween.PlayBackwards();
        }
        else
        {
            _tween.Restart();
        }

        _shown = !_shown;
    }

    public override void Stop()
    {
        if(_tween.IsPlaying())
        {
            _tween.Complete();
        }
    }
}
