using System;
using UnityEngine.Networking;

[Serializable]
public class RequestLeaderboardMessage : MessageBase {
	//Token to verify that the user has authenticated, for our purposes
	//We will use the player's PlayFab ID
	public string PlayerId;

	/// <summary>
	/// Carries only the player id that the leaderboard is requested for.
	/// </summary>
	public override void Serialize (NetworkWriter writer)
	{
		writer.Write(PlayerId);
	}

	public override void Deserialize(NetworkReader reader){
		PlayerId = reader.ReadString();
	}
}
