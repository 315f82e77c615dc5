/*
 * Inspector text fields that show one leaderboard row's rank, name and score.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRankElement : MonoBehaviour {

	public Text UserRank;
	public Text UserName;
	public Text UserScore;

}
