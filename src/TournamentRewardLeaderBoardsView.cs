/*
 * Holds the in-game tournament window. It has the buttons that open it on the leaderboard or
 * rewards panel, the shared title and continue button, the row prefabs, and the containers the
 * mediator fills.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

public class TournamentRewardLeaderBoardsView : View
{
    public GameObject WindowRoot;

    public Button StartLeaderboardButton;
    public Button StartRewardsButton;
    public Text TopText;

    public GameObject RewardsRoot;
    public GameObject LeaderboardRoot;

    public Button CountinueButton;

    public GameObject TournamentRowPF;

    public LeaderBoardRowView MyLeaderBoardRowView;
    public GameObject TopLeaderBoards;

    public ScrollRect TournamentScrollRect;

    public GameObject RewardsRowPF;
    public ScrollRect RewardsScrollRect;
}
