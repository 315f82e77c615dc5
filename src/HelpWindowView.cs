/*
 * Inspector-assigned widgets and the recipient address for the help window.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpWindowView : WindowView {

	public Button ModalButton;
	public Button CloseButton;
	public string HelpEmail;
	public InputField HelpInputField;
	public Button SendHelp;

}
