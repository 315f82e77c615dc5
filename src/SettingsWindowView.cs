/*
 * Inspector-assigned widgets of the settings window: its buttons, the three sound toggles, the
 * version text and string fields including an iOS app id.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsWindowView : WindowView {

	public Button ModalButton;
	public Button CloseButton;
	public Button AudioButton;
	public Toggle AudioToggle;
	public Button MusicButton;
	public Toggle MusicToggle;
	public Button CrowdButton;
	public Toggle CrowdToggle;
	public Button HelpButton;
	public Button RatingButton;
	public Button QuitButton;
	public string VersionString;
	public Text VersionText;
	[Tooltip("iOS App ID (number), example: 1122334455")]
	public string iOSAppID = string.Empty;

}
