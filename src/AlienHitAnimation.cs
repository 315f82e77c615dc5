/*
 * Plays a hit reaction on a UI image: it scales to a multiple of its resting scale, shakes its
 * position and fades to transparent, all at once. Start caches the resting scale and alpha, and
 * Stop kills the tweens and restores both, so each Play begins from that resting state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AlienHitAnimation : AnimationBase
{
    private Image _image;
    private float _originalAlpha;
    private Vector3 _originalScale;

    private void Start()
    {
        _image = GetComponent<Image>();
        _originalAlpha = _image.color.a;

        _originalScale = transform.localScale;
    }

    public override void Play()
    {
        Stop();

        transform.DOScale(_originalScale * data.AlienHitScaleTo, data.AlienHitScaleDuration).SetEase(data.AlienHitScaleEase);

        transform.DOShakePosition(data.AlienHitShakeDuration, data.AlienHitShakeAmount).SetEase(data.AlienHitShakeEase);

        _image.DOFade(0, data.AlienHitFadeDuration).SetEase(data.AlienHitFadeEase);
    }

    public override void Stop()
    {
        transform.DOKill(false);
        transform.localScale = _originalScale;

        _image.DOKill(false);

        var color = _image.color;
        color.a = _originalAlpha;
        _image.color = color;
    }
}
