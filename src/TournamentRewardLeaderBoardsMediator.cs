/*
 * Drives the in-game tournament window. When the tournament starts, reward rows are built from the
 * start message. Leaderboard updates arriving on GetTournamentRunningInfo are decoded and written
 * into generated rows, but only once the tournament has started. The two buttons switch the shared
 * window between its leaderboard and rewards panels, and the continue button hides it. Row objects
 * are created from prefabs and destroyed before each rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;


public class TournamentRewardLeaderBoardsMediator : Mediator
{

    [Inject]
    public CoreSlotsSettings CoreSlotsSettings{ get; set; }

    [Inject]
    public TournamentRewardLeaderBoardsView View{ get; set; }

    [Inject]
    public OnTournamentHasStartedSignal OnEnterTournamentSignal{ get; set; }

    [Inject]
    public OnExitTournamentSignal OnExitTournamentSignal{ get; set; }

    [Inject]
    public OnSpinSignal OnSpinSignal{ get; set; }

    [Inject]
    public GetTournamentRunningInfo GetTournamentRunningInfo{ get; set; }
    [Inject]
    public SlotGameResources GameResources{ get; set; }


    /// <summary>
    /// Set by OnTournamentStart; until then, UpdateLeaderboards ignores incoming data.
    /// </summary>
    bool _hasStarted = false;


    LeaderBoardRowView[] _topLeaderboards;
    LeaderBoardRowView[] _surroundingLeaderboards;
    MiniGameRewardRowView[] _rewardRows;


    private int _currState = 0;

    /// <summary>
    /// Checked together with _hasStarted to decide whether leaderboard updates are drawn.
    /// </summary>
    private bool _wantToStartTournament;

    private TournamentStartMessage _tournamentStartMessage;

    private int _numRowsToShow = 3;
    
    /// <summary>
    /// Each listener added here is removed in OnRemove, so the signals and buttons do not keep
    /// calling a removed mediator.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();

        GetTournamentRunningInfo.AddListener(UpdateLeaderboards);
        OnEnterTournamentSignal.AddListener(OnTournamentStart);

        View.StartLeaderboardButton.onClick.AddListener(StartLeaderboardWindow);
        View.StartRewardsButton.onClick.AddListener(StartRewardsWindow);

        View.CountinueButton.onClick.AddListener(PressCountine);

    }

    public override void OnRemove()
    {
        GetTournamentRunningInfo.RemoveListener(UpdateLeaderboards);
        OnEnterTournamentSignal.RemoveListener(OnTournamentStart);
              
        View.StartLeaderboardButton.onClick.RemoveListener(StartLeaderboardWindow);
        View.StartRewardsButton.onClick.RemoveListener(StartRewardsWindow);
        View.CountinueButton.onClick.RemoveListener(PressCountine);

        base.OnRemove();
    }

    /// <summary>
    /// Only the rewards are used here; the time and starting currency are ignored by this mediator.
    /// </summary>
    public void OnTournamentStart(float tournamentTimeInSec, int startingCurrency, TournamentReward[] tournamentRewards)
    {
        _hasStarted = true;

        CreateRewardRows(tournamentRewards);
    }

    /// <summary>
    /// Reuses one window for both panels by toggling which root is active and changing the title.
    /// </summary>
    public void StartLeaderboardWindow()
    {
        View.TopText.text = "Leaderboards";
        View.WindowRoot.SetActive(true);

        View.RewardsRoot.SetActive(false);

        View.LeaderboardRoot.SetActive(true);

    }
    public void StartRewardsWindow()
    {
        View.TopText.text = "Rewards";
        View.WindowRoot.SetActive(true);

        View.RewardsRoot.SetActive(true);

        View.LeaderboardRoot.SetActive(false);
    }

    public void PressCountine()
    {
        View.WindowRoot.SetActive(false);
    }

    /// <summary>
    /// Always destroys the old rows first. Rows at or beyond numUsed stay in the layout but are
    /// made invisible through a CanvasGroup: with 10 rows and 7 used, rows 7 to 9 keep their space
    /// but cannot be seen. The surrounding array gets the same length but no rows, so its entries
    /// stay null.
    /// </summary>
    public void CreateInitialLeaderboards(int numRowsInLeaderboard, int numUsed)
    {
        DestoryLeaderboards();

        _topLeaderboards = new LeaderBoardRowView[numRowsInLeaderboard];
        _surroundingLeaderboards = new LeaderBoardRowView[numRowsInLeaderboard];

        for (int i = 0; i < numRowsInLeaderboard; ++i)
        {
            LeaderBoardRowView topRowView = GameObject.Instantiate(View.TournamentRowPF).GetComponent<LeaderBoardRowView>();
            _topLeaderboards[i] = topRowView;
            topRowView.transform.SetParent(View.TopLeaderBoards.transform);
            topRowView.transform.localScale = Vector3.one;


            if (i >= numUsed)
            {
                _topLeaderboards[i].gameObject.GetOrAddComponent<CanvasGroup>().alpha = 0.0f;
            }
        }
    }

    /// <summary>
    /// Top rows are destroyed without a null check, because CreateInitialLeaderboards fills every
    /// slot. Surrounding slots are checked because they are never filled. This also hides
    /// LeaderboardRoot, which is why UpdateLeaderboards restores its state after rebuilding.
    /// </summary>
    public void DestoryLeaderboards( )
    {
        for (int i = 0; _topLeaderboards != null && i < _topLeaderboards.Length; i ++)
        {
            GameObject.Destroy(_topLeaderboards[i].gameObject);
            _topLeaderboards[i] = null;
        }

        for (int i = 0; _surroundingLeaderboards!= null && i < _surroundingLeaderboards.Length; i ++)
        {
            if (_surroundingLeaderboards[i] != null)
                GameObject.Destroy(_surroundingLeaderboards[i].gameObject);
            _surroundingLeaderboards[i] = null;
        }

        _topLeaderboards = null;
        _surroundingLeaderboards = null;

        View.LeaderboardRoot.SetActive(false);
    }

    public void UpdateLeaderboards(NetworkMessage netmsg)
    {
        Debug.Log("UpdateLeaderBoards");
        Debug.Log("UpdateLeaderBoards: " + netmsg);
        // ReadMessage builds the message and runs its Deserialize, which parses the three JSON
        // strings.
        ServerUpdatedLeaderboardMessage msg = netmsg.ReadMessage<ServerUpdatedLeaderboardMessage>();
        if (msg != null)
        {
            UpdateLeaderboards(msg);
        }
    }

    public void UpdateLeaderboards(ServerUpdatedLeaderboardMessage updatedLeaderboard)
    {
        Debug.Log("UpdateLeaderboards");
        UpdateLeaderboards(
            updatedLeaderboard.ThisPlayerData,
            updatedLeaderboard.TopPlayers,
            updatedLeaderboard.SurroundingPlayers
        );
    }

    /// <summary>
    /// Sizes the rows from the first top list received, and rebuilds them when a later top list is
    /// longer than the rows built so far.
    /// </summary>
    public void UpdateLeaderboards(LeaderboardEntry mine, List<LeaderboardEntry> top, List<LeaderboardEntry> surr)
    {
        // Updates that arrive before the tournament starts are dropped rather than queued.
        if (_wantToStartTournament || _hasStarted)
        {
            // Rows are rebuilt only when none exist or the new list is longer. A first list of 5
            // builds 5 rows, and a later list of 8 rebuilds to 8. A later list of 3 keeps the 8
            // rows and rewrites only the first 3, so the rest still show their earlier text.
            if (_topLeaderboards == null || _surroundingLeaderboards == null || top.Count > _topLeaderboards.Length)
            {
                // Rebuilding hides the board, so one the player has open is shown again.
                bool shown = View.LeaderboardRoot.activeSelf;
                // numUsed equals the row count, so no row is hidden on this path.
                CreateInitialLeaderboards(top.Count, top.Count);
                View.LeaderboardRoot.SetActive(shown);
            }
            View.MyLeaderBoardRowView.SetText(mine);

            for (int i = 0; i < top.Count; ++i)
            {
                // Overwrites the server-sent position with the list index on the message's own
                // entries, so the display rank always follows list order.
                top[i].Position = i;
                _topLeaderboards[i].SetText(top[i]);
            }
        }
    }

    /// <summary>
    /// Builds one row per reward, labeled with its 1-based rank. A null array throws on Length.
    /// </summary>
    public void CreateRewardRows(TournamentReward[] tournRewards)
    {
        int numRows = tournRewards.Length;
        DestoryRewardRows(); 
        _rewardRows = new MiniGameRewardRowView[ numRows];

        for (int i = 0; i < numRows; ++i)
        {
            MiniGameRewardRowView rowViewTop = GameObject.Instantiate(View.RewardsRowPF).GetComponent<MiniGameRewardRowView>();
            _rewardRows[i] = rowViewTop;
            rowViewTop.transform.SetParent(View.RewardsScrollRect.content);
            rowViewTop.transform.localScale = Vector3.one;

            rowViewTop.LeftText.text = (i+1).AsListString() + ": ";

            // An item id with no sprite entry falls back to the "coins" entry, and that lookup
            // throws if "coins" is missing too.
            string rewardSpritePath = CoreSlotsSettings.RewardSpritePaths.ContainsKey(tournRewards[i].ItemID) ? CoreSlotsSettings.RewardSpritePaths[tournRewards[i].ItemID] : CoreSlotsSettings.RewardSpritePaths["coins"];
            Debug.Log(rewardSpritePath);
            // The sprite arrives through a callback. rowViewTop is declared inside the loop, so
            // each callback sets the image on its own row.
            GameResources.FindAsset("Rewards",rewardSpritePath, (Sprite val) => { rowViewTop.CenterImage.sprite = val; });
            rowViewTop.RightText.text = "x " + tournRewards[i].Amount.ToString();

        }
    }
    
    /// <summary>
    /// Also hides RewardsRoot, so newly built reward rows stay unseen until StartRewardsWindow
    /// activates it.
    /// </summary>
    public void DestoryRewardRows( )
    {
        for (int i = 0; _rewardRows != null && i < _rewardRows.Length; i ++)
        {
            GameObject.Destroy(_rewardRows[i].gameObject);
            _rewardRows[i] = null;
        }

        _rewardRows = null;

        View.RewardsRoot.SetActive(false);
    }
}
