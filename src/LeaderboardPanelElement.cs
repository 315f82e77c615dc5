/*
 * Inspector references for one leaderboard panel: its id, title, rank containers and background.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPanelElement : MonoBehaviour {

	public string LeaderboardId;
	public Text LeaderboardTitle;
	public Transform LeaderboardRankRoot;
	public Transform UserRankRoot;
	public Image BackgroundImage;

}
