/*
 * Connects the shared NetworkClient to the Host and Port passed with ConnectClientSignal, doing
 * nothing when no client exists.
 */
using strange.extensions.command.impl;
using UnityEngine.Networking;

public class ConnectClientCommand: Command
{

	[Inject]
	public string Host {get;set;}

	[Inject]
	public int Port {get;set;}

	[Inject]
	public NetworkingSettings NetworkSettings {get;set;}

	public override void Execute ()
	{
		NetworkClient client = NetworkSettings.Client;

		if(client != null)
			client.Connect(Host,Port);
	}
}
