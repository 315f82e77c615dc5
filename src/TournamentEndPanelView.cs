/*
 * Holds the end-of-tournament panel: a leaderboard area with the player's own row and a
 * top-players container built from a row prefab, plus a rewards area built the same way from its
 * own prefab, with continue and close buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

public class TournamentEndPanelView : View
{
	public GameObject RootGO;

	public GameObject LeaderboardRoot;
	public GameObject LeaderboardRowPF;
	public LeaderBoardRowView MyLeaderBoardRowView;
	public GameObject TopLeaderBoardsContainer;
	public ScrollRect TournamentScrollRect;

	public Button ContinueButton;
	public Button CloseButton;
	public Text TopText;

	public GameObject RewardsRoot;
	public GameObject RewardsRowPF;
	public ScrollRect RewardsScrollRect;
	public GameObject RewardsRowContainer;
}
