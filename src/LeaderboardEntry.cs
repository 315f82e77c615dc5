/*
 * Serializable record of one leaderboard row, carried as JSON inside the leaderboard messages.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;

[Serializable]
public class LeaderboardEntry
{
	public string PlayerId;
	public int Position;
	public string PlayerName;
	public int ScoreValue;
}
