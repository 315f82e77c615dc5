using UnityEngine.Networking;
using System;

/**
 * the back end will decide if the RequestJoinRoomMessage is allowed for the player
 * IE: tournementTicket valid / tournement time window valid etc
 */
[Serializable]
public class PlayerJoinedRoomMessage : MessageBase {
	/// <summary>
	/// When Succeeded is false, FailMessage carries the reason shown for the rejected join.
	/// </summary>
	public bool Succeeded;
	public string FailMessage;

	//Token to verify that the user has authenticated, for our purposes
	//We will use the player's PlayFab ID
	public string PlayerId;

	public int PlayersInRoom;

	/// <summary>
	/// The count is sent as a packed uint, so a negative PlayersInRoom would not round-trip.
	/// </summary>
	public override void Serialize (NetworkWriter writer)
	{
		writer.Write(Succeeded);
		writer.Write(FailMessage);
		writer.Write(PlayerId);
		writer.WritePackedUInt32((uint)PlayersInRoom);
	}

	public override void Deserialize(NetworkReader reader){
		Succeeded = reader.ReadBoolean();
		FailMessage =reader.ReadString();
		PlayerId = reader.ReadString();
		PlayersInRoom = (int)reader.ReadPackedUInt32();
	}
}
