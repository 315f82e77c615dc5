using ValraRia.UI;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

/// <summary>
/// Text stats that describe your level as well as the UI slider so that you can view your leveling progress bar.
/// </summary>
public class LevelXPView : View
{
    /// <summary>
    /// Counter showing the player's level, with XPSlider showing progress toward the next one.
    /// </summary>
    public InterpelatedTextCounter LevelUI; //most of the player level data is in the resource(JSON)...
    public Slider XPSlider;
}
