/*
 * Drives the help window. The close and backdrop buttons go back to the settings window, and the
 * send button turns the typed text into a mailto link that the platform opens. Listeners are
 * attached in OnRegister and detached in OnRemove, and the input field is cleared both on show and
 * on close.
 */
using strange.extensions.injector.api;
using UnityEngine;

public class HelpWindowMediator : LobbyWindowMediator {

	[Inject] public HelpWindowView View { get; set; }
	[Inject] public HideWindowSignal HideWindowSignal { get; set; }
	[Inject] public ShowWindowSignal ShowWindowSignal { get; set; }

	public override void OnRegister()
	{
		View.CloseButton.onClick.AddListener(Close);
		View.ModalButton.onClick.AddListener(Close);
		View.SendHelp.onClick.AddListener(SendOnClick);
		base.OnRegister();
	}

	public override void OnRemove()
	{
		View.CloseButton.onClick.RemoveListener(Close);
		View.ModalButton.onClick.RemoveListener(Close);
		View.SendHelp.onClick.RemoveListener(SendOnClick);
		base.OnRemove();
	}

	public override void OnShow()
	{
		base.OnShow();
		View.HelpInputField.text = string.Empty;
	}

	protected override void Close()
	{
		base.Close();
		HideWindowSignal.Dispatch("HelpWindow");
		ShowWindowSignal.Dispatch("SettingsWindow");
		View.HelpInputField.text = string.Empty;
	}

	private void SendOnClick()
	{
		if (string.IsNullOrEmpty(View.HelpInputField.text))
		{
			return;
		}
		var email = View.HelpEmail;
		var subject = MyEscapeURL("Sample Studio App Help");
		var body = MyEscapeURL(View.HelpInputField.text);
		// Close clears the input field, so the body must be read and escaped before this call.
		Close();
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	private string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
    }

}
