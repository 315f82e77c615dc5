/*
 * Toggles a cover image between transparent and its own alpha with one reusable fade. Because the
 * tween uses From, Restart fades in from 0 and PlayBackwards fades out again; _opaque records
 * which direction the next Play takes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoverFadeAnimation : AnimationBase
{
    private DG.Tweening.Tween _tween;

    private bool _opaque;

    private void Start()
    {
        var image = GetComponent<Image>();

        _tween = DG.Tweening.ShortcutExtensions46.DOFade(image, 0, data.CoverFadeDuration).From().SetEase(data.CoverFadeEase).SetAutoKill(false);
        _tween.Pause();
    }

    public override void Play()
    {
        Stop();

        if(_opaque == true)
        {
            _tween.PlayBackwards();
        }
        else
        {
            _tween.Restart();
        }

        _opaque = !_opaque;
    }

    public override void Stop()
    {
        if(_tween.IsPlaying())
        {
            _tween.Complete();
        }
    }
}
