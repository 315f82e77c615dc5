/*
 * Fades a CanvasGroup in. Start applies startAlpha, and Fade, launched through FadeWrapper, raises
 * alpha over fadeTime seconds along fadeCurve.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIFade : MonoBehaviour
{
    [Range(0, 1)]
    public float startAlpha;
    [Header("Fade Settings")]
    public float fadeTime;
    public AnimationCurve fadeCurve;

    private CanvasGroup canvasGroup;

    private void Start()
    {
        this.canvasGroup = this.GetComponent<CanvasGroup>();
        this.canvasGroup.alpha = this.startAlpha;
    }

    public void FadeWrapper()
    {
        this.StartCoroutine(this.Fade());
    }

    public IEnumerator Fade()
    {
        var t = 0.0f;
        while (t < this.fadeTime)
        {
            t += Time.deltaTime;
            // The curve is sampled at t/fadeTime, e.g. fadeTime 2 and t 1 samples it at 0.5. Lerp
            // clamps the result to 0..1, so the first frame's alpha comes from the curve, not
            // startAlpha.
            this.canvasGroup.alpha = Mathf.Lerp(0, 1, this.fadeCurve.Evaluate(t / this.fadeTime));
            yield return 0;
        }
    }
}
