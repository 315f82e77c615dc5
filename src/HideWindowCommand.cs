using strange.extensions.command.impl;
using System;
using UnityEngine;

/// <summary>
/// Meant to collect the name from the HideWindowSignal and close the corresponding Window View
/// </summary>
public class HideWindowCommand : Command {

	[Inject]
	public string WindowName { get; set; }
	
	[Inject]
	public GameSettings Settings { get; set; }

	/// <summary>
	/// Unlike the show command, there is no null check on Settings.
	/// </summary>
	public override void Execute() {

		var window = Settings.Windows.Find( w => w && w.name.Equals( WindowName ) );

		if ( window == null ) {
			return;
		}
		
		// Mirrors ShowWindowCommand: inner content if set, else the root object.
		if ( window.InnerContent != null ) {
			window.InnerContent.SetActive( false );
		} else {
			window.gameObject.SetActive( false );
		}
        
        window.OnHide();

		Animator anim = window.GetComponent<Animator>();
		if ( anim != null ) {
			anim.SetBool( "open", false );
		}
	}

}
