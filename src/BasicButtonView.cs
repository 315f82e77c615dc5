/*
 * Recolours a button's label to follow the button's interactable state. Start records the label's
 * starting colour, and every Update frame uses it while the button is interactable and
 * ColorWhenNOTInteractable while it is not.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class BasicButtonView : View
{
    public Button BasicButton;
    public Text BasicButtonText;
    public Color ColorWhenNOTInteractable;
    protected void Start()
    {
        _lastVal = BasicButton.IsInteractable();
        // Unity runs Start before the first Update, so the colour that Update restores is always
        // the one set in the scene.
        _normalColor = BasicButtonText.color;
    }

    private bool _lastVal = true;
    private Color _normalColor;

    /// <summary>
    /// Gives the text ColorWhenNOTInteractable while the button is not interactable, else its starting colour.
    /// </summary>
    public void Update()
    {
        if (BasicButton.IsInteractable())
        {
            BasicButtonText.color = _normalColor;
        }
        else
        {
            if (!BasicButton.IsInteractable())
            {
                BasicButtonText.color = ColorWhenNOTInteractable;
            }
        }
    }
}
