/*
 * Holds the references the tournament pop-up mediator fills: prize and price labels, buttons,
 * leaderboard prefabs and root, a purchase confirmation window and the player's own "you" row with
 * ticket count.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Services.Unity;
using strange.extensions.mediation.impl;
using ValraRia.Collections;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;

public class TournamentPopUpView : WindowView
{
    public GameObject FetchingMask;
    public TextMeshProUGUI PrizeValueText;
    public Button BuyTicketButton;
    public Text BuyTicketText;
    public Text CopyText;
    public Button SwapLeaderboardButton;
    public Button CloseButton;
    /// <summary>
    /// Used as MaxResultsCount for each top-of-board request, so the default of 6 gives at most six
    /// rows per panel.
    /// </summary>
    public int MaxLeaders = 6;
    public Color NormalLeaderboardColor;
    public Color UserLeaderboardColor;

    public Transform LeaderboardPanelRoot;
    public GameObject LeaderboardPanelElement;
    public GameObject LeaderboardRankElement;

    public Button TournamentPurchaseConfirmationButton;
    public Text TournamentPurchaseConfirmationText;
    public GameObject TournamentPurchaseConfirmationWindow;

    /// <summary>
    /// Parent of YouRank; hidden while boards load and shown only when the player has a positive
    /// score on a non-empty global board.
    /// </summary>
    public GameObject YouRoot;
    public LeaderboardRankElement YouRank;
    public Text YouTicketCount;
}
