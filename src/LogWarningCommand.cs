/*
 * Command that writes its injected message as a Unity warning when local debug is on; the
 * third-party flag only logs a fixed notice.
 */
using strange.extensions.command.impl;
using UnityEngine;

// Commands
public class LogWarningCommand : Command {

	[Inject]
	public string message {
		get;
		set;
	}

	[Inject]
	public GameSettings settings {
		get;
		set;
	}

	public override void Execute() {

		if ( settings.DebugLocal ) Debug.LogWarning( message );
		if ( settings.Log3rdParty ) Debug.Log( "Logged to 3rd Party" );
	}
}
