/*
 * Holds the login panel's display-name field, its buttons and labels, and the colors for
 * interactable and non-interactable states.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

public class TournamentLoginPanelView : View
{
	public InputField DisplayNameField;
	public Button XButton;
	public Button BackButton;
	public Text BackText;
	public Text ErrorText;
	public Button JoinButton;
	public Text JoinText;

	public Color InteractableColor;
	public Color NONInteractableColor;
}
