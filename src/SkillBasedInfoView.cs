/*
 * Shows skill, time and average scores through interpolated counters and colours the images for
 * the last few scores. Scores arrive as whole percentages and are divided by 100 before display.
 * SetStartingScores seeds the stored scores that ReceiveNewFinalScore later averages.
 */
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Interface;
using Zalvelix.ZalneZo.Util;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using ValraRia.UI;
using Zalvelix.ZalneZo.Attributes;
using Core;
using UnityEngine.EventSystems;

public class SkillBasedInfoView : View
{
	public InterpelatedTextCounter AverageUI;
	public InterpelatedTextCounter SkillUI;
	public InterpelatedTextCounter TimeUI;
	
	public Text AverageText;
	public Text SkillText;
	public Text TimeText;

	public Animator SkillWheelAnimator;


	public Text[] LastScores;
	public Image[] LastImages;
	public Color TextColorInwin;
	public Color TextColorNOTInwin;
	public int[] _scores = new int[5];

	public void ReceiveNewFinalScore(int skillPerc, int timePerc)
	{
		double time = timePerc / 100d;
		double skill = skillPerc / 100d;

		double averageScore = 0;
		for (int i = 0; i < _scores.Length; ++i)
		{
			averageScore += _scores[i];
		}
		// The sum is divided by the array length times 100; five scores of 80, 90, 100, 70 and 60
		// sum to 400, which over 500 gives 0.8.
		averageScore /= (_scores.Length * 100);

		if (TimeUI)
			TimeUI.SetTargetValue(time);

		if (SkillUI)
			SkillUI.SetTargetValue(skill);

		if (AverageUI)
			AverageUI.SetTargetValue(averageScore);

	}

	public void ReceiveNewTimerScore(int time)
	{
		if (TimeUI)
			TimeUI.SetTargetValue(time / 100d);
	}

	internal void SetStartingScores(int[] scores, bool[] scoreWasPartOfWin)
	{
		double averageScore = 0;
		// The loop runs LastScores.Length times, so scores, scoreWasPartOfWin, LastImages and
		// _scores must each be at least that long.
		for (int i = 0; i < LastScores.Length; ++i)
		{
			_scores[i] = scores[i];
			averageScore += _scores[i];
			// An image gets TextColorInwin only for a score of exactly 100 that was not part of a
			// win.
			LastImages[i].color = ((scores[i] == 100) && !scoreWasPartOfWin[i]) ? TextColorInwin : TextColorNOTInwin;
		}
		// The divisor is the full length of _scores, whether or not every slot was filled above.
		averageScore /= (_scores.Length * 100);
		AverageUI.SetTargetValue(averageScore);
	}

	internal void ScoresAreInWin()
	{
		for(int i =0; i < LastScores.Length; ++i)
		{
			LastImages[i].color = TextColorNOTInwin;
		}
	}
}
