/*
 * Drives the end-of-tournament panel. It stores the reward table announced when a tournament
 * starts. When the tournament ends it opens the panel, shows the finishing place, fills the top
 * leaderboard rows and builds one reward row per reward. Row views are instantiated from prefabs
 * under their containers and kept in arrays so they can be destroyed before a rebuild. Each
 * section root is activated at alpha 0 and faded in by a coroutine that also scrolls to the top,
 * and both buttons only hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using System.Collections.Generic;
using PlayFab.ClientModels;
using System;

public class TournamentEndPanelMediator : Mediator
{
    [Inject] public CoreSlotsSettings CoreSlotsSettings { get; set; }
    [Inject] public StartupFinishedSignal StartupFinishedSignal { get; set; }
    [Inject] public TournamentEndPanelView View { get; set; }
    [Inject] public OnExitTournamentSignal OnExitTournamentSignal { get; set; }
    [Inject] public OnTournamentHasStartedSignal OnEnterTournamentSignal { get; set; }
    [Inject] public SlotGameResources GameResources { get; set; }

    /// <summary>
    /// Instantiated row views; null when no rows exist, which also triggers a rebuild on the next
    /// update.
    /// </summary>
    public LeaderBoardRowView[] _topLeaderboards;
    public LeaderBoardRowView[] _surroundingLeaderboards;
    public MiniGameRewardRowView[] _rewardRows;

    /// <summary>
    /// Set by the start signal and read at tournament end; it must be set before the end signal
    /// arrives, since CreateRewardRows reads its Length.
    /// </summary>
    public TournamentReward[] _rewardTournament;

    public override void OnRegister()
    {
        View.CloseButton.onClick.AddListener(CloseWindow);
        View.ContinueButton.onClick.AddListener(CloseWindow);

        OnEnterTournamentSignal.AddListener(OnEnterTournament);

        StartupFinishedSignal.AddOnce(OnFinishedLoading);
        OnExitTournamentSignal.AddListener(OnTournamnetEnd);
        base.OnRegister();
    }


    public override void OnRemove()
    {
        View.CloseButton.onClick.RemoveListener(CloseWindow);
        View.ContinueButton.onClick.RemoveListener(CloseWindow);

        OnEnterTournamentSignal.RemoveListener(OnEnterTournament);

        StartupFinishedSignal.RemoveListener(OnFinishedLoading);
        OnExitTournamentSignal.RemoveListener(OnTournamnetEnd);
        base.OnRemove();
    }

    public void CloseWindow()
    {
        // Only hides the panel; rows stay until the next rebuild destroys them.
        View.RootGO.SetActive(false);
    }

    void OnFinishedLoading()
    {
    }

    void OnEnterTournament(float _1, int _2, TournamentReward[] rewards)
    {
        _rewardTournament = rewards;
    }

    void OnTournamnetEnd(TournamentEndMessage leaderBoardMSG)
    {
        View.RootGO.SetActive(true);

        // Position is zero-based, so one is added before formatting.
        View.TopText.text = string.Format("You finished in {0} place!", (leaderBoardMSG.Position + 1).AsListString());

        // Reuses the leaderboard update path with the end message's data.
        UpdateLeaderboards((ServerUpdatedLeaderboardMessage)leaderBoardMSG);
        CreateRewardRows(_rewardTournament);
    }

    /// <summary>
    /// Always destroys existing rows first, so repeated calls do not stack rows in the container.
    /// </summary>
    public void CreateInitialLeaderboards(int numRowsInLeaderboard, int numUsed)
    {
        DestoryLeaderboards(numRowsInLeaderboard);
        _topLeaderboards = new LeaderBoardRowView[numRowsInLeaderboard];
        _surroundingLeaderboards = new LeaderBoardRowView[numRowsInLeaderboard];
        for (int i = 0; i < numRowsInLeaderboard; i++)
        {
            var rowViewTop = GameObject.Instantiate(View.LeaderboardRowPF).GetComponent<LeaderBoardRowView>();
            _topLeaderboards[i] = rowViewTop;
            rowViewTop.gameObject.transform.SetParent(View.TopLeaderBoardsContainer.transform);
            // Reparenting keeps world scale by default, which can change the local scale, so it is
            // reset to one.
            rowViewTop.gameObject.transform.localScale = Vector3.one;

            if(i >= numUsed)
            {
                _topLeaderboards[i].gameObject.GetOrAddComponent<CanvasGroup>().alpha = 0;
                _surroundingLeaderboards[i].gameObject.GetOrAddComponent<CanvasGroup>().alpha = 0;
            }
        }
        // The root starts transparent so the fade coroutine reveals it from invisible.
        View.LeaderboardRoot.GetOrAddComponent<CanvasGroup>().alpha = 0;
        View.LeaderboardRoot.SetActive(true);
        StartCoroutine(ActivateLeaderBordsVisuals());
    }

    public IEnumerator ActivateLeaderBordsVisuals()
    {
        yield return new WaitForSeconds(.03f);

        CanvasGroup cg = View.LeaderboardRoot.GetOrAddComponent<CanvasGroup>();
        while (cg.alpha != 1)
        {
            cg.alpha += 1.05f;
            // A normalized vertical position of 1 is the top of a ScrollRect; it is reapplied each
            // frame while the fade runs.
            View.TournamentScrollRect.verticalNormalizedPosition = 1;
            yield return null;
        }
    }

    /// <summary>
    /// The loop conditions skip null arrays, so calling this with no rows only leaves both arrays
    /// null.
    /// </summary>
    public void DestoryLeaderboards(int numRowsInLeaderboard = 5)
    {
        for (int i = 0; (_topLeaderboards != null) && (i < _topLeaderboards.Length); i++)
        {
            GameObject.Destroy(_topLeaderboards[i].gameObject);
            _topLeaderboards[i] = null;
        }

        for (int i = 0; (_surroundingLeaderboards != null) && (i < _surroundingLeaderboards.Length); i++)
        {
            GameObject.Destroy(_surroundingLeaderboards[i].gameObject);
            _surroundingLeaderboards[i] = null;
        }
        _topLeaderboards = null;
        _surroundingLeaderboards = null;
    }

    /// <summary>
    /// Reads a ServerUpdatedLeaderboardMessage out of a raw network message and forwards it only
    /// when one was read.
    /// </summary>
    public void UpdateLeaderboards(NetworkMessage netmsg)
    {
        Debug.Log("UpdateLeaderBoards");
        Debug.Log("UpdateLeaderBoards: " + netmsg);
        ServerUpdatedLeaderboardMessage msg = netmsg.ReadMessage<ServerUpdatedLeaderboardMessage>();
        if (msg != null)
        {
            UpdateLeaderboards(msg);
        }
    }

    public void UpdateLeaderboards(ServerUpdatedLeaderboardMessage updatedLeaderboard)
    {
        UpdateLeaderboards(updatedLeaderboard.ThisPlayerData, updatedLeaderboard.TopPlayers, updatedLeaderboard.SurroundingPlayers);
    }

    /// <summary>
    /// Rows are built on first use (the serialized arrays start empty) and rebuilt for a longer top list.
    /// </summary>
    public void UpdateLeaderboards(LeaderboardEntry mine, List<LeaderboardEntry> top, List<LeaderboardEntry> surr)
    {
        // With 5 existing rows and 8 top entries, the rows are rebuilt with 8; with 3 entries the
        // 5 rows are kept, only the first 3 are rewritten, and rows 4 and 5 keep their old text.
        if (_topLeaderboards == null || _surroundingLeaderboards == null || _topLeaderboards.Length < top.Count)
        {
            CreateInitialLeaderboards(top.Count, top.Count);
        }

        View.MyLeaderBoardRowView.SetText(mine);

        for (int i = 0; i < top.Count; i++)
        {
            // Overwrites each entry's Position with its list index, so list order decides the
            // position handed to the row.
            top[i].Position = i;
            _topLeaderboards[i].SetText(top[i]);
        }
    }

    /// <summary>
    /// Builds one row per reward, in array order, labelled by index plus one; destroying the old
    /// rows first also hides RewardsRoot until it is reactivated below.
    /// </summary>
    public void CreateRewardRows(TournamentReward[] tournRewards)
    {
        int numRows = tournRewards.Length;
        DestoryRewardRows();
        _rewardRows = new MiniGameRewardRowView[numRows];
        for (int i = 0; i < numRows; i++)
        {
            var rowViewTop = GameObject.Instantiate(View.RewardsRowPF).GetComponent<MiniGameRewardRowView>();

            _rewardRows[i] = rowViewTop;
            rowViewTop.gameObject.transform.SetParent(View.RewardsRowContainer.transform);
            rowViewTop.gameObject.transform.localScale = Vector3.one;

            rowViewTop.LeftText.text = (i+1).AsListString() +": ";
            // Rewards whose ItemID has no mapped sprite path use the "coins" path, so that key
            // must exist.
            string path = CoreSlotsSettings.RewardSpritePaths.ContainsKey(tournRewards[i].ItemID) ? CoreSlotsSettings.RewardSpritePaths[tournRewards[i].ItemID] : CoreSlotsSettings.RewardSpritePaths["coins"];

            // The sprite may be assigned later by the callback; rowViewTop is declared inside the
            // loop, so each callback sets its own row's image.
            GameResources.FindAsset("Rewards", path, (val) => { rowViewTop.CenterImage.sprite = val; });

            rowViewTop.RightText.text = "x "+ tournRewards[i].Amount;
        }
        View.RewardsRoot.GetOrAddComponent<CanvasGroup>().alpha = 0;
        View.RewardsRoot.SetActive(true);
        StartCoroutine(ActivateRewardRowsVisuals());
    }

    /// <summary>
    /// Same fade as the leaderboard section, applied to the reward list.
    /// </summary>
    public IEnumerator ActivateRewardRowsVisuals()
    {
        yield return new WaitForSeconds(.01f);

        CanvasGroup cg = View.RewardsRoot.GetOrAddComponent<CanvasGroup>();
        while (cg.alpha != 1)
        {
            cg.alpha += 1.05f;
            View.RewardsScrollRect.verticalNormalizedPosition = 1;
            yield return null;
        }
    }

    /// <summary>
    /// Also deactivates RewardsRoot; CreateRewardRows activates it again after rebuilding.
    /// </summary>
    public void DestoryRewardRows()
    {
        for (int i = 0; (_rewardRows != null) && (i < _rewardRows.Length); i++)
        {
            GameObject.Destroy(_rewardRows[i].gameObject);
            _rewardRows[i] = null;
        }

        _rewardRows = null;
        View.RewardsRoot.SetActive(false);
    }




}
