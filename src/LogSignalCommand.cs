/*
 * Command that writes its injected message to the Unity console when local debug is on; the
 * third-party flag only logs a fixed notice.
 */
using strange.extensions.command.impl;
using UnityEngine;

// Commands
public class LogSignalCommand : Command {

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
		if ( settings.DebugLocal ) Debug.Log( message );
		if ( settings.Log3rdParty ) Debug.Log( "Logged to 3rd Party" );
	}
}
