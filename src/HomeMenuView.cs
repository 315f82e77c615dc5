using ValraRia.MonoBehaviours;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

/// <summary>
/// The home menu. Basically a big play button and a couple animations.
/// Having a specific view for this allows a visually distinctive home menu to show.
/// Use sparingly...
/// </summary>
public class HomeMenuView : View
{
    public TitleDriftAnimation DriftAnimation;
    public ButtonPulseAnimation PulseAnimation;

    /// <summary>
    /// Main play button.
    /// </summary>
    public Button StartButton; //also called PlayButton
    public Button StoreButton;

    public Button HelpMenu;
}
