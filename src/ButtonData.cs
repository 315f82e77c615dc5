using System;
using UnityEngine.Events;

/// <summary>
/// button data asigned to button texts to allow for dynamic use of our splashscreen
/// </summary>
[Serializable]
public class ButtonData
{
    /// <summary>
    /// Label shown on a splash screen button; a null CallWhenClicked sets no extra action.
    /// </summary>
    public string ButtonText;
    public UnityAction CallWhenClicked;
}
