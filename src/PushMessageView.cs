/*
 * Holds the close button and the title and body labels of the push message window.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushMessageView : WindowView
{
	public Button CloseButton;
	public Text Title;
	public Text Body;
}
