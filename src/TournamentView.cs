/*
 * Holds the references for a tournament panel: a fetching mask, prize label, ticket and swap
 * buttons, row limit, row colours and the prefabs and root for leaderboard panels.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Services.Unity;
using strange.extensions.mediation.impl;
using ValraRia.Collections;
using PlayFab;
using PlayFab.ClientModels;

public class TournamentView : View
{
    public GameObject FetchingMask;
    public Text PrizeValueText;
    public Button BuyTicketButton;
    public Button SwapLeaderboardButton;
    public int MaxLeaders = 6;
    public Color NormalLeaderboardColor;
    public Color UserLeaderboardColor;

    public Transform LeaderboardPanelRoot;
    public GameObject LeaderboardPanelElement;
    public GameObject LeaderboardRankElement;
}
