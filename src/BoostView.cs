using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.UI;

/// <summary>
/// Buttons for the various boost's time moneys! Comes with UI for the number of boosts for each type.
/// </summary>
public class BoostView : View
{
    /// <summary>
    /// The group the boost buttons sit in; each button has a counter showing how many boosts of
    /// that type are left.
    /// </summary>
    public CanvasGroup BoostContainer;
    public Button BombBoostButton;
    public InterpelatedTextCounter BombBoostUI;

    public Button SingleMultiButton;
    public InterpelatedTextCounter MultiBoostUI;
}
