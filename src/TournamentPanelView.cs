/*
 * Holds the main tournament panel's controls. These cover the enter, buy-ticket and join buttons,
 * the timer texts, the username field and the leaderboard and rewards areas built from row
 * prefabs. It also holds the font sizes and colors used before and after joining, plus a panel
 * toggle button.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

public class TournamentPanelView : View
{
	//Join Buttons
	public Button EnterButton;
	public Button BuyTicketButton;
	public Button JoinButton;
	public Text EnterButtonText;
	public Text JoinButtonText;


	//Timer
	public Text TimerStatus;
	public Text TimerLabel;

	//Username
	public InputField UsernameField;

	//LeaderBoard
	public GameObject TournamentRowPF;
	public GameObject LeaderboardRoot;
	/// <summary>
	/// A single fixed row for the local player, kept separate from the generated top and
	/// surrounding rows.
	/// </summary>
	public LeaderBoardRowView MyLeaderBoardRowView;
	public GameObject TopLeaderBoards;
	public GameObject SurroundingLeaderBoards;
	public ScrollRect TournamentScrollRect;

	public GameObject PlayingTournamentRoot;

	public GameObject RewardsRoot;
	public GameObject RewardsRowPF;
	public ScrollRect RewardsScrollRect;
	public GameObject RewardsRowContainer;

	public int EnterFontSize;
	public int JoinFontSize;

	public int HasJoinedFontSize;
	public Color HasJoinedFontColor;
	public Color StandardTimerColor;

	public Button TogglePanelButton;
}
