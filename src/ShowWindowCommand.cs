using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Meant to collect the name from the ShowWindowSignal and show the corresponding Window View
/// </summary>
public class ShowWindowCommand : Command {

	[Inject]
	public string WindowName { get; set; }

	[Inject]
	public GameSettings Settings { get; set; }

	/// <summary>
	/// Does nothing if settings are missing or no window has this exact name.
	/// </summary>
	public override void Execute() {

		if ( Settings == null )
			return;

		var window = Settings.Windows.Find( w => w &&  w.name == WindowName);

		if ( window == null ) {
			return;
		}
		
		// If the window has inner content, only that is shown and the root stays as it is.
		if ( window.InnerContent != null ) {
            window.InnerContent.SetActive( true );
		} else {
            window.gameObject.SetActive( true );
        }

        // OnShow runs after activation, so the window's objects are already active.
        window.OnShow();

        // The animator needs an "open" bool parameter.
        Animator anim = window.GetComponent<Animator>();
		if ( anim != null ) {
			anim.SetBool( "open", true );
		}
	}
}
