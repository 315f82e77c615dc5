/*
 * Extends the leaderboard update with the player's final position, a reward amount and a reward
 * item id. These three values are written before the inherited leaderboard strings.
 */
using System;
using UnityEngine.Networking;
using PlayFab.Json;

[Serializable]
public class TournamentEndMessage : ServerUpdatedLeaderboardMessage {
	public int Position;
	public int Amount;
	public string ItemID;

    /// <summary>
    /// Position and Amount arrive as JSON-serialized ints, which are plain digit strings (3 becomes
    /// "3"), so int.Parse reads them back.
    /// </summary>
    public override void Deserialize(NetworkReader reader)
    {
        Position = int.Parse(reader.ReadString());
        Amount = int.Parse(reader.ReadString());
        ItemID = reader.ReadString();

        // The base fields follow the three reward fields on the wire, so this call must come last,
        // matching Serialize.
        base.Deserialize(reader);
    }

	public override void Serialize (NetworkWriter writer)
	{
		string pos = JsonWrapper.SerializeObject(Position);
		writer.Write(pos);

		string amt = JsonWrapper.SerializeObject(Amount);
		writer.Write(amt);

		writer.Write(ItemID);

		base.Serialize(writer);
    }
}
