/*
 * Fills a named dialog window from WindowData and shows it. It finds the window by GameObject name
 * in the shared settings list. Header and body go into the modal or plain dialog view depending on
 * IsModel. If ShowProgress is set, a progress view is filled and its slider reset. Finally the
 * inner content or the root is activated and the Animator's open flag is set.
 */
using strange.extensions.command.impl;
/// <summary>
/// Meant to fill in the dialog Window View with the given name and show it
/// </summary>
public class ShowDialogCommand : Command {

	[Inject]
	public string WindowName { get; set; }

	[Inject]
	public WindowData WindowData { get; set; }

	[Inject]
	public GameSettings Settings { get; set; }

	public override void Execute() {
		// Any missing injection ends the command silently with nothing shown.
		if ( Settings == null || this.WindowData == null || WindowName == null ) {
			return;
		}

		// The truthiness check skips destroyed Unity objects left in the list; the first name
		// match wins.
		var window = Settings.Windows.Find( w => w && w.name == WindowName );
		if ( window == null ) {
			return;
		}
		
		// The found object must carry ModalDialogWindowView when IsModel is set, or
		// DialogWindowView otherwise, because the looked-up component is used without a null
		// check.
		if ( this.WindowData.IsModel ) {
			var modalWindow = window.GetComponent<ModalDialogWindowView>();

			if ( modalWindow.HeaderText != null ) {
				modalWindow.HeaderText.text = this.WindowData.HeaderText;
			}

			if ( modalWindow.MessageBodyText != null ) {
				modalWindow.MessageBodyText.text = this.WindowData.MessageBody;
			}

			if ( modalWindow.ModalGameObject != null ) {
				modalWindow.ModalGameObject.gameObject.SetActive( true );
			}
		} else {
			var dialogWindow = window.GetComponent<DialogWindowView>();

			if ( dialogWindow.HeaderText != null ) {
				dialogWindow.HeaderText.text = this.WindowData.HeaderText;
			}

			if ( dialogWindow.MessageBodyText != null ) {
				dialogWindow.MessageBodyText.text = this.WindowData.MessageBody;
			}
		}

		// Runs in addition to the branch above, so a window with both components gets both filled;
		// the slider restarts at 0 for later progress updates.
		if ( this.WindowData.ShowProgress ) {
			var progressWindow = window.GetComponent<ProgressWindowView>();
			if ( progressWindow.HeaderText != null ) {
				progressWindow.HeaderText.text = this.WindowData.HeaderText;
			}

			if ( progressWindow.MessageBodyText != null ) {
				progressWindow.MessageBodyText.text = this.WindowData.MessageBody;
			}

			if ( progressWindow.ProgressSlider != null ) {
				progressWindow.ProgressSlider.value = 0.0f;
			}
		}

		// Inner content if set, else the root object, as ShowWindowCommand does.
		( window.InnerContent != null ? window.InnerContent : window.gameObject ).SetActive( true );

		var anim = window.GetComponent<UnityEngine.Animator>();
		if ( anim != null ) {
			anim.SetBool( "open", true );
		}
	}
}
