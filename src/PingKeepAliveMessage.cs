using UnityEngine.Networking;
using System;

/*
 * The server will close all connections that fail to send this message for an extended period
 * of time because they are not authenticated.
 */
[Serializable]
public class PingKeepAliveMessage : MessageBase {
	//Token to verify that the user has authenticated, for our purposes
	//We will use the player's PlayFab ID
	public string PlayerId;

	/// <summary>
	/// The field order is the wire format and must match Deserialize and the server.
	/// </summary>
	public override void Serialize(NetworkWriter writer)
	{
		writer.Write(PlayerId);
	}

	public override void Deserialize(NetworkReader reader)
	{
		PlayerId = reader.ReadString();
	}
}
