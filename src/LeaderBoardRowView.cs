/*
 * Displays one leaderboard row. SetText fills in the rank, the name and the score from an entry
 * and stores the score in LastScore. AddScoreText then adds to that stored value, so repeated
 * calls accumulate.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

public class LeaderBoardRowView : View
{
	public Text Position;
	public Text DisplayName;
	public Text Score;

	public int LastScore;

	internal void SetText (LeaderboardEntry mine)
	{
		// Position is zero-based, so an entry at 0 is shown as the first place.
		Position.text = (mine.Position+1).AsListString();
		// Names longer than 12 characters are cut: a 14-character name shows its first 12
		// characters followed by "...".
		if (mine.PlayerName.Length <= 12) {
			DisplayName.text = mine.PlayerName;
		} else {
			DisplayName.text = mine.PlayerName.Substring (0, 12) + "...";
		}
		LastScore = mine.ScoreValue;
		Score.text = LastScore.ToString ();
	}

	internal void AddScoreText (int addToScore)
	{
		LastScore += addToScore;
		Score.text = LastScore.ToString ();
	}
}
