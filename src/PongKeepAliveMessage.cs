using UnityEngine.Networking;
using System;

/*
 * The backend should respond to a client PING with a PONG
 * If the client does not receive or the back end does not send
 * We can treat as connection-death.
 */
[Serializable]
public class PongKeepAliveMessage : MessageBase {
	//Token to verify that the user has authenticated, for our purposes
	//We will use the player's PlayFab ID
	public string PlayerId;

	/// <summary>
	/// Written and read the same way as the ping message, but under its own code.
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
