using UnityEngine.Networking;
using System;

[Serializable]
public class RequestJoinRoomMessage : MessageBase {
	//Token to verify that the user has authenticated, for our purposes
	//We will use the player's PlayFab ID
	public string PlayerId;
	//The server will verify the entry request token to add the user to tournaments
	public string TicketId;

	/// <summary>
	/// PlayerId is always written before TicketId, and the server reads them in that order.
	/// </summary>
	public override void Serialize(NetworkWriter writer)
	{
		writer.Write(PlayerId);
		writer.Write(TicketId);
	}

	public override void Deserialize(NetworkReader reader)
	{
		PlayerId = reader.ReadString();
		TicketId = reader.ReadString();
	}
}
