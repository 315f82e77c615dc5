/*
 * Holds the nudge hint button, the reel backgrounds, the counter and the review arrows above and
 * below the reels, and shows or hides every arrow in both rows at once.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using Zalvelix.ZalneZo.Interface;
using Zalvelix.ZalneZo.Signals;
using Asset.RENNORA.FrameworkExtensions.Structures;
using ValraRia.UI;
using Obvelor;

public class NudgeView : View
{
	public Button HintBestNudgeButton;

	public Image[] BackgroundForReels;

	public ReviewArrowView[] TopReviewArrows;
	public ReviewArrowView[] BottomReviewArrows;

	public InterpelatedTextCounter NudgeCounterUI;

	bool preLockState = false;

	/// <summary>
	/// Null entries in either array are skipped. Each arrow remembers its own visibility when it is
	/// disabled, so enabling brings back what that arrow showed before instead of showing all
	/// arrows.
	/// </summary>
	public void SetEnabled(bool enable)
	{
		for (int i = 0; i < TopReviewArrows.Length; ++i)
		{
			ReviewArrowView ra = TopReviewArrows[i];
			if(ra)
				ra.SetEnabled(enable);
		}

		for (int i = 0; i < BottomReviewArrows.Length; ++i)
		{
			ReviewArrowView ra = BottomReviewArrows[i];
			if(ra)
				ra.SetEnabled(enable);
		}
	}
}
