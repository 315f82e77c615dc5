using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.API;

/// <summary>
/// Controls the Bets view... Sliding panel with bet amounts
/// </summary>
public class BetSlideMenuView : View
{
    public ToggleGroup ToggleGroup;
    public Sprite SelectedBGImage;
    public Sprite UnselectedBGImage;
    public GameObject BetPF;

    [System.Obsolete("use slideType and slideDuration instead")]
    public PopupAnimation PopupAnimation;

    /// <summary>
    /// Delay in seconds before the menu closes.
    /// </summary>
    public float DelayForCloseMenu = .15f;

    public InterpelationType SlideType = InterpelationType.Back;

    /// <summary>
    /// Sliding animation speed for this panel.
    /// </summary>
    public float SlideDuration = .25f;

    /// <summary>
    /// Where this panel is hidden. Used to interpolate when menu moves
    /// </summary>
    public Vector2 closePivot = new Vector2(0, .5f);

    /// <summary>
    /// Where this panel is shown. Used to interpolate when menu moves
    /// </summary>
    public Vector2 openPivot = new Vector2(1.5f, .5f);
}
