/*
 * Holds a player's combined PlayFab data as public fields so it can be serialized and injected as
 * one object. Assigning Payload copies every member of a GetPlayerCombinedInfoResultPayload into
 * the matching field, and OnDataReady is a promise other code can set and wait on until the data
 * is filled.
 */
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using RSG;

namespace Zalvelix.ZalneZo.api
{
	[Serializable]
	public class PlayerCombinedData
	{
		public Promise OnDataReady { get; set; }

		/// <summary>
		/// Write-only. A null payload resets the state: AccountInfo becomes null, both versions
		/// become 0, and every list and dictionary becomes a new empty one, so later reads of those
		/// collections need no null check. A non-null payload passes each member through as it is,
		/// nulls included, so for example a payload whose TitleData is null leaves TitleData null.
		/// </summary>
		public GetPlayerCombinedInfoResultPayload Payload
		{
			set
			{
				AccountInfo = value != null ? value.AccountInfo : null;
				CharacterInventories = value != null ? value.CharacterInventories : new List<CharacterInventory>();
				CharacterList = value != null ? value.CharacterList : new List<CharacterResult>();
				PlayerStatistics = value != null ? value.PlayerStatistics : new List<StatisticValue>();
				TitleData = value != null ? value.TitleData : new Dictionary<string, string>();
				UserData = value != null ? value.UserData : new Dictionary<string, UserDataRecord>();
				UserDataVersion = value != null ? value.UserDataVersion : 0;
				UserInventory = value != null ? value.UserInventory : new List<ItemInstance>();
				UserReadOnlyData = value != null ? value.UserReadOnlyData : new Dictionary<string, UserDataRecord>();
				UserReadOnlyDataVersion = value != null ? value.UserReadOnlyDataVersion : 0;
				UserVirtualCurrency = value != null ? value.UserVirtualCurrency : new Dictionary<string, int>();
				UserVirtualCurrencyRechargeTimes = value != null ? value.UserVirtualCurrencyRechargeTimes : new Dictionary<string, VirtualCurrencyRechargeTime>();
			}
		}

		public UserAccountInfo AccountInfo;

		public List<CharacterInventory> CharacterInventories;

		public List<CharacterResult> CharacterList;

		public List<StatisticValue> PlayerStatistics;

		public Dictionary<string, string> TitleData;

		public Dictionary<string, UserDataRecord> UserData;

		public uint UserDataVersion;

		public List<ItemInstance> UserInventory;

		public Dictionary<string, UserDataRecord> UserReadOnlyData;

		public uint UserReadOnlyDataVersion;

		public Dictionary<string, int> UserVirtualCurrency;

		public Dictionary<string, VirtualCurrencyRechargeTime> UserVirtualCurrencyRechargeTimes;
	}
}
