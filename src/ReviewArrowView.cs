/*
 * One nudge arrow on a reel. It forwards up and down presses as events that carry the reel index,
 * and it shows one of several visual states by switching canvas groups. SetArrowState chooses
 * which layer is visible and writes the nudge count into a reused one-character buffer. SetEnabled
 * hides the arrow and later restores whatever visibility it had before.
 */
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Events;
using TMPro;

public class ReviewArrowView : View
{
	public CanvasGroup main_canvasGroup;
	public CanvasGroup normal_canvasGroup;
	public CanvasGroup should_canvasGroup;
	public CanvasGroup last_canvasGroup;
	public CanvasGroup text_canvasGroup;

	/// <summary>
	/// Whether the main group was blocking raycasts when the arrow was last disabled;
	/// SetEnabled(true) restores from it.
	/// </summary>
	bool wasActive = false;
	[HideInInspector]
	public IntEvent OnNudgeUp;
	[HideInInspector]
	public IntEvent OnNudgeDown;


	public TextMeshProUGUI NudgesCountText;
	// NO EXTRA GC
	char[] nudgechar_nonAlloc = new char[1];

	public void NudgeUp(int reelIndex)
	{
		OnNudgeUp.Invoke(reelIndex);
	}

	public void NudgeDown(int reelIndex)
	{
		OnNudgeDown.Invoke(reelIndex);
	}

	public void SetArrowState(int numNudges, NudgeIconState iconState)
	{
		// Every state except disabled shows the arrow and lets it take input.
		main_canvasGroup.alpha = (iconState == NudgeIconState.disabled) ? 0 : 1;
		main_canvasGroup.blocksRaycasts = (iconState == NudgeIconState.disabled) ? false : true;

		normal_canvasGroup.alpha = (iconState == NudgeIconState.normal) ? 1 : 0;
		normal_canvasGroup.blocksRaycasts = (iconState == NudgeIconState.normal) ? true : false;

		should_canvasGroup.alpha = (iconState == NudgeIconState.best) ? 1 : 0;
		// The best and history layers only change alpha; only the normal layer toggles raycasts.
		last_canvasGroup.alpha = (iconState == NudgeIconState.history) ? 1 : 0;

		text_canvasGroup.alpha = (iconState == NudgeIconState.history || iconState == NudgeIconState.best) ? 1 : 0;

		// The count is written as one character from ToCharaterLiteral, reusing the same array on
		// every call.
		nudgechar_nonAlloc[0] = StandardNumberFormatProvider.ToCharaterLiteral(numNudges);
		NudgesCountText.SetCharArray(nudgechar_nonAlloc);
		NudgesCountText.SetVerticesDirty();
	}
    
    public void SetEnabled(bool enable)
    {
        if (enable)
        {
            // Enabling without any earlier disable reads wasActive as false and leaves the arrow
            // hidden.
            main_canvasGroup.alpha = wasActive ? 1 : 0;
            main_canvasGroup.blocksRaycasts = wasActive;
        }
        else
        {
            wasActive = main_canvasGroup.blocksRaycasts;
            main_canvasGroup.alpha = 0;
            main_canvasGroup.blocksRaycasts = false;
        }
    }
}
