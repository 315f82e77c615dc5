/*
 * Punches the button's scale at the interval set in the data, through the timing hooks it
 * overrides from TimedAnimationBase. The punch tween is built once in Start with auto-kill off, so
 * each play restarts that same tween.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonPulseAnimation : TimedAnimationBase
{
    private Tween _tween;

    private void Start()
    {
        _tween = transform.DOPunchScale(data.PulsePunch, data.PulseDuration, data.PulseVibrato, data.PulseElasticity)
                          .SetEase(data.PulseEase).SetAutoKill(false);
    }

    protected override float GetTimeBetweenPlays()
    {
        return data.TimeBetweenPulses;
    }

    protected override void PlayAnimation()
    {
        _tween.Restart();
    }

    protected override void StopAnimation()
    {
        if(_tween.IsPlaying())
        {
            _tween.Complete();
        }
    }
}
