/*
 * Inspector references for the top bar's balance text and its three buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopbarView : WindowView {

	public Text BankBalance;
	public Button StoreButton;
	public Button SettingsButton;
	public Button ExitButton;

}
