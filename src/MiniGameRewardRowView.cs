/*
 * Widget references for one mini-game reward row, which MiniGameRewardsView fills with a points
 * range, icon and amount.
 */
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameRewardRowView : View
{
	public Text LeftText;
	public Image CenterImage;
	public Text RightText;
	public PulseTransformsAnimation PulseTransformationAnimation;
}
