/*
 * Keeps the score, rank and leader labels of TournamentBasicInfoView current during a tournament.
 * Entering a tournament sets _inTournament and zeroes the score. Exiting clears the flag, and
 * while it is clear both spin results and leaderboard updates are ignored. Between server updates,
 * positive spin winnings are added to _currScore locally, and each leaderboard update then
 * overwrites that total with the server's score.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

public class TournamentBasicInfoMediator : Mediator
{
    [Inject] public TournamentBasicInfoView View { get; set; }
    [Inject] public OnTournamentHasStartedSignal OnEnterTournamentSignal { get; set; }
    [Inject] public OnExitTournamentSignal OnExitTournamentSignal { get; set; }
    [Inject] public GetTournamentRunningInfo GetTournamentRunningInfo { get; set; }

    [Inject] public OnSpinSignal OnSpinSignal { get; set; }

    /// <summary>
    /// Shared by every handler; gates all label updates.
    /// </summary>
    public bool _inTournament = false;
    public int _currScore = 0;

    public override void OnRegister()
    {
        base.OnRegister();
        OnEnterTournamentSignal.AddListener(OnEnterTournament);

        GetTournamentRunningInfo.AddListener(UpdateLeaderboards);
        OnExitTournamentSignal.AddListener(OnExitTournament);

        OnSpinSignal.AddListener(OnSpin);
    }

    /// <summary>
    /// Detaches each listener added in OnRegister so signals stop reaching this mediator once it is
    /// removed.
    /// </summary>
    public override void OnRemove()
    {
        OnEnterTournamentSignal.RemoveListener(OnEnterTournament);
        GetTournamentRunningInfo.RemoveListener(UpdateLeaderboards);
        OnExitTournamentSignal.RemoveListener(OnExitTournament);
        OnSpinSignal.RemoveListener(OnSpin);
        base.OnRemove();
    }


    public void OnSpin(SpinResultsData spinResultsData) 
    {
        if (_inTournament && spinResultsData.Winnings > 0)
        {
            _currScore += (int)spinResultsData.Winnings;
            View.ScoreText.text = _currScore.ToString();
        }
    }

    void OnEnterTournament(float _1, int _2, TournamentReward[] _3)
    {
        _inTournament = true;
        _currScore = 0;
    }

    void OnExitTournament(TournamentEndMessage message)
    {
        _inTournament = false;
    }

    public void UpdateLeaderboards(ServerUpdatedLeaderboardMessage updatedLeaderboard)
    {
        // Unpacks the message into the three-argument overload.
        UpdateLeaderboards(updatedLeaderboard.ThisPlayerData, updatedLeaderboard.TopPlayers, updatedLeaderboard.SurroundingPlayers);
    }

    public void UpdateLeaderboards(LeaderboardEntry mine, List<LeaderboardEntry> top, List<LeaderboardEntry> surr)
    {

        if (_inTournament)
        {
            _currScore = mine.ScoreValue;
            View.ScoreText.text = mine.ScoreValue.ToString();
            // Position is zero-based, so position 0 shows "RANK 1".
            View.StandingText.text = "RANK " + (mine.Position+1);
            // Requires a non-empty top list; an empty one throws here.
            View.LeaderText.text = top[0].PlayerName;
        }
    }
}
