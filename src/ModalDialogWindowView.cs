/*
 * Dialog window with an extra modal object that the show-dialog command activates.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModalDialogWindowView : WindowView {
	public Text HeaderText;
	public Text MessageBodyText;
	public GameObject ModalGameObject;
	public Button DismissButton;
}
