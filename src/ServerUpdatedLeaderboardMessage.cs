/*
 * Carries the player's own entry, the top list and the surrounding list as three JSON strings.
 * Serialize writes them in a fixed order, and Deserialize must read them back in that same order.
 * TournamentEndMessage extends this message with its own fields, which it writes ahead of these
 * three strings.
 */
using UnityEngine.Networking;
using System;
using System.Collections.Generic;
using PlayFab.Json;

[Serializable]
public class ServerUpdatedLeaderboardMessage : MessageBase {

	public LeaderboardEntry ThisPlayerData;
	public List<LeaderboardEntry> TopPlayers;
	public List<LeaderboardEntry> SurroundingPlayers;

	/// <summary>
	/// The read order must stay identical to the write order in Serialize; swapping two lines would
	/// hand the top-list JSON to the wrong field.
	/// </summary>
	public override void Deserialize(NetworkReader reader){
		ThisPlayerData = JsonWrapper.DeserializeObject<LeaderboardEntry>(reader.ReadString());
		TopPlayers = JsonWrapper.DeserializeObject<List<LeaderboardEntry>>(reader.ReadString());
		SurroundingPlayers = JsonWrapper.DeserializeObject<List<LeaderboardEntry>>(reader.ReadString());
	}

	public override void Serialize (NetworkWriter writer)
	{
		//512 bytes is the max buffer size for a client
		string myData = JsonWrapper.SerializeObject(ThisPlayerData);
		writer.Write(myData);

		string topdata = JsonWrapper.SerializeObject(TopPlayers);
		writer.Write(topdata);

		string surro = JsonWrapper.SerializeObject(SurroundingPlayers);
		writer.Write(surro);
	}
}
