/*
 * Defines the tournament start message and the reward entry it carries. Rewards travel as one JSON
 * array string, followed by the duration and starting currency as JSON-serialized number strings,
 * read back in the same order.
 */
using System;
using System.Globalization;
using UnityEngine.Networking;
using PlayFab.Json;

/// <summary>
/// On its own, a reward is written as a packed unsigned amount followed by the item id. Inside
/// TournamentStartMessage the rewards go as JSON instead, bypassing these two methods.
/// </summary>
[Serializable]
public class TournamentReward : MessageBase {
    public int Amount;
    public string ItemID;

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint) Amount);
        writer.Write(ItemID);
    }

    public override void Deserialize(NetworkReader reader)
    {
        Amount = (int) reader.ReadPackedUInt32();
        ItemID = reader.ReadString();
    }
}

[Serializable]
public class TournamentStartMessage : MessageBase {

   public TournamentReward[] TournamentRewards;
   public float TournamentTimeInSec;
   public int StartingCurrency;

    /// <summary>
    /// Fields must be read in the order Serialize writes them: rewards, then time, then currency.
    /// </summary>
    public override void Deserialize(NetworkReader reader)
    {
        TournamentRewards = JsonWrapper.DeserializeObject<TournamentReward[]>(reader.ReadString());
        // JSON writes floats with a dot, so the parse uses the invariant culture to read "90.5" as
        // 90.5 on any locale.
        TournamentTimeInSec = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
        StartingCurrency = int.Parse(reader.ReadString());
    }

    public override void Serialize(NetworkWriter writer)
	{
		string rew = JsonWrapper.SerializeObject(TournamentRewards);
		writer.Write(rew);

		string time = JsonWrapper.SerializeObject(TournamentTimeInSec);
		writer.Write(time);

		string str = JsonWrapper.SerializeObject(StartingCurrency);
		writer.Write(str);
    }
}
