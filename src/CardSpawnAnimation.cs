/*
 * Plays a card's entrance: every Image on the card and its children fades in from transparent
 * while the card grows past its resting scale, and a completion callback then shrinks it back.
 * Stop completes the fades, kills the scale tweens and resets the scale, so a new Play starts from
 * the resting scale.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CardSpawnAnimation : AnimationBase
{
    private Image[] _images;
    private Vector3 _originalScale;

    private void Start()
    {
        _images = GetComponentsInChildren<Image>();

        _originalScale = transform.localScale;
    }

    public override void Play()
    {
        Stop();

        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].DOFade(0, data.CardSpawnFadeDuration).From().SetEase(data.CardSpawnFadeEase);
        }

        transform.DOScale(data.CardSpawnScaleUpAmount * _originalScale,
                          data.CardSpawnScaleUpDuration)
                 .SetEase(data.CardSpawnScaleUpEase)
                 .OnComplete(ScaleBack);
    }

    public override void Stop()
    {
        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].DOComplete();
        }

        transform.DOKill(false);

        transform.localScale = _originalScale;
    }

    private void ScaleBack()
    {
        transform.DOScale(_originalScale, data.CardSpawnScaleBackDuration).SetEase(data.CardSpawnScaleBackEase);
    }
}
