using System;
using UnityEngine.Networking;

[Serializable]
public class PlayerScoreUpdateMessage : MessageBase {

	//Token to verify that the user has authenticated, for our purposes
	//We will use the player's PlayFab ID
	public string PlayerId;

	public int ScoreValue;

	/// <summary>
	/// The score is packed as a uint, so negative scores would not survive the trip.
	/// </summary>
	public override void Serialize (NetworkWriter writer)
	{
		writer.Write(PlayerId);
		writer.WritePackedUInt32((uint)ScoreValue);
	}

	public override void Deserialize(NetworkReader reader){
		PlayerId = reader.ReadString();
		ScoreValue = (int)reader.ReadPackedUInt32();
	}
}
