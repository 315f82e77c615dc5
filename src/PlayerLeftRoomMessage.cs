using System;
using UnityEngine.Networking;

[Serializable]
public class PlayerLeftRoomMessage : MessageBase {

	//Token to verify that the user has authenticated, for our purposes
	//We will use the player's PlayFab ID
	public string PlayerId;

	public int PlayersInRoom;

	/// <summary>
	/// The order is PlayerId then the packed player count, and Deserialize mirrors it.
	/// </summary>
	public override void Serialize (NetworkWriter writer)
	{
		writer.Write(PlayerId);
		writer.WritePackedUInt32((uint)PlayersInRoom);
	}

	public override void Deserialize(NetworkReader reader){
		PlayerId = reader.ReadString();
		PlayersInRoom = (int)reader.ReadPackedUInt32();
	}
}
