/*
 * Serializable tournament settings and state. It holds server and lobby details, the ticket count,
 * the entry ticket item, the join time window and the list of scheduled events.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using PlayFab.ClientModels;

[Serializable]
public class TournamentData {
	public string ServerBuildVersion;
	public string GameMode;
	public Region ServerRegion;
	public string LobbyId;

	public int Tickets;

	public ItemInstance EntryTicket;

	/// <summary>
	/// Defaults to 5 seconds until SetData replaces it.
	/// </summary>
	public float TimeForJoinInSec = 5.0f;

	internal void SetData (Dictionary<string, string> data) {
		// Parsed with the invariant culture, so "7.5" reads as 7.5 whatever the device locale. A
		// missing key or unparseable text throws here.
		TimeForJoinInSec = float.Parse(data["TimeForJoinInSec"], System.Globalization.CultureInfo.InvariantCulture);
	}

	public List<TournementEvent> TournementEvents = new List<TournementEvent>();
}
