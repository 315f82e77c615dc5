/*
 * Pulses a Text or TextMeshPro label: a coroutine scales it toward a target size and can tint it,
 * runs a second phase driven by its own curve, then snaps back to the scale and colour cached in
 * Awake. Play, and OnEnable when TriggerAnimation is set, start it through the stored handle; Stop
 * and OnDisable end it and restore the cached values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Utilities;

public class TextChangeAnimation : AnimationBase
{
    public bool ChangeColor;
    public bool TriggerAnimation;

    //Cashed at the start to be used on each play
    private Color _originalColor;
    private Vector3 _originalScale;

    private Text _text;
    private TMPro.TMP_Text tmpText;

    private Coroutine handle;

    private void Awake()
    {
        // The TextMeshPro component is looked up first and the Text component only when that
        // lookup fails; every later colour write follows the same order.
        if(this.GetComponent<TMPro.TMP_Text>(ref tmpText))
        {
            _originalColor = tmpText.color;
            _originalScale = transform.localScale;
        }
        else if(this.GetComponent(ref _text))
        {
            _originalColor = _text.color;
            _originalScale = transform.localScale;
        }
    }

    

    private void OnEnable()
    {
        if(TriggerAnimation == true)
        {
            this.RestartCoroutine(PulseRoutine(), ref handle);
        }
    }

    private void OnDisable()
    {
        Stop();
    }

    public override void Play()
    {
        this.RestartCoroutine(PulseRoutine(), ref handle);
    }

    public override void Stop()
    {
        this.TryStopCoroutine(ref handle);

        transform.localScale = _originalScale;
        if (ChangeColor == true)
        {
            if (this.GetComponent(ref tmpText))
            {
                tmpText.color = _originalColor;
            }
            else if(this.GetComponent(ref _text))
            {
                _text.color = _originalColor;
            }
        }
    }

    private IEnumerator PulseRoutine()
    {
        float lerp = 0f;

        // The target is absolute: x and y become TextScaleUpSize and z is 1, whatever the resting
        // scale.
        Vector3 targetScale = new Vector3(data.TextScaleUpSize, data.TextScaleUpSize, 1);
        Color currentColor = _originalColor;

        // A duration at or below float.Epsilon skips the phase, so the division below never sees
        // zero. Progress rises by frame time over duration: at 60 fps and 0.25 s each step is
        // about 0.067, so the phase takes about 15 frames.
        while (data.TextScaleUpDuration > float.Epsilon && lerp < 1)
        {
            lerp = Mathf.MoveTowards(lerp, 1, Time.deltaTime / data.TextScaleUpDuration);

            transform.localScale = _originalScale.Interpelate(targetScale, lerp, ValraRia.API.InterpelationType.AnimationCurve, data.TextScaleUpCurve);
            // The colour is computed every frame but only written when ChangeColor is set.
            currentColor = _originalColor.Interpelate(data.TextColorChange, lerp, ValraRia.API.InterpelationType.AnimationCurve, data.TextScaleUpCurve);
            if (ChangeColor == true)
            {
                if (this.GetComponent(ref tmpText))
                {
                    tmpText.color = currentColor;
                }
                else if (this.GetComponent(ref _text))
                {
                    _text.color = currentColor;
                }
            }

            yield return null;
        }

        lerp = 0f;

        // This phase passes the same start and end values as the first, with progress rising from
        // 0 to 1 again; only the curve differs, so how far the label returns here depends on
        // TextScaleBackCurve.
        while (data.TextScaleBackDuration > float.Epsilon && lerp < 1)
        {
            lerp = Mathf.MoveTowards(lerp, 1, Time.deltaTime / data.TextScaleBackDuration);

            transform.localScale = _originalScale.Interpelate(targetScale, lerp, ValraRia.API.InterpelationType.AnimationCurve, data.TextScaleBackCurve);
            currentColor = _originalColor.Interpelate(data.TextColorChange, lerp, ValraRia.API.InterpelationType.AnimationCurve, data.TextScaleBackCurve);
            if (ChangeColor == true)
            {
                if (this.GetComponent(ref tmpText))
                {
                    tmpText.color = currentColor;
                }
                else if (this.GetComponent(ref _text))
                {
                    _text.color = currentColor;
                }
            }

            yield return null;
        }

        // Snapping to the cached values leaves the label at rest even if the curves end elsewhere.
        transform.localScale = _originalScale;

        if (ChangeColor == true)
        {
            if (this.GetComponent(ref tmpText))
            {
                tmpText.color = _originalColor;
            }
            else if (this.GetComponent(ref _text))
            {
                _text.color = _originalColor;
            }
        }

        yield return null;
    }
}
