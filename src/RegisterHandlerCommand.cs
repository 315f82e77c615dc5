/*
 * Registers the dispatched callback for a message type on the shared NetworkClient, using the
 * short and delegate values from RegisterHandlerSignal.
 */
using strange.extensions.command.impl;
using UnityEngine.Networking;

public class RegisterHandlerCommand:Command
{
	[Inject]
	public short MsgType{get;set;}

	[Inject]
	public NetworkMessageDelegate Callback{get;set;}

	[Inject]
	public NetworkingSettings NetworkSettings {get;set;}

	public override void Execute ()
	{
		NetworkSettings.Client.RegisterHandler(MsgType, Callback);
	}
}
