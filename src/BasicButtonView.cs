using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class BasicButtonView : View
{
    public Button BasicButton;
    public Text BasicButtonText;
    public Color ColorWhenNOTInteractable;
    /// <summary>
    /// Stores the starting interactable state in _lastVal.
    /// </summary>
    protected void Start()
    {
        _lastVal = BasicButton.IsInteractable();
    }

    private bool _lastVal = true;

    /// <summary>
    /// Both branches give the text ColorWhenNOTInteractable whenever the button is interactable.
    /// </summary>
    public void Update()
    {
        if (BasicButton.IsInteractable())
        {
            BasicButtonText.color = ColorWhenNOTInteractable;
        }
        else
        {
            if (BasicButton.IsInteractable())
            {
                BasicButtonText.color = ColorWhenNOTInteractable;
            }
        }
    }
}
