/*
 * Inspector settings for the paylines slide menu: selected and unselected background sprites, the
 * images and buttons for each line, and the timing and curve of the slide.
 */
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.API;

public class PaylinesSlideMenuView : View
{
	public Sprite SelectedBGImage;
	public Sprite UnselectedBGImage;
	public Image[] PaylineImages;
	public Button[] PaylineButtons;
	public Button[] CoverButtons;

	public float DelayForCloseMenu = 0.15f;
	[System.Obsolete("use slideType and slideDuration instead")]
	public PopupAnimation PopupAnimation;

	public InterpelationType SlideType = InterpelationType.Back;
	public float SlideDuration = 0.25f;
	/// <summary>
	/// Closed and open pivots differ only in x, 0 against 1.5, with y held at the centre.
	/// </summary>
	public Vector2 closePivot = new Vector2(0.0f, 0.5f);
	public Vector2 openPivot = new Vector2(1.5f, 0.5f);
}
