/*
 * Plain dialog window exposing a header, body text and dismiss button.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindowView : WindowView {
	public Text HeaderText;
	public Text MessageBodyText;
	public Button DismissButton;
}
