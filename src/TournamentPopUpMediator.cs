/*
 * Drives the tournament pop-up window on top of PlayFab. Opening it fills the prize and price
 * labels from title data, clears old panels and requests the top of every geo leaderboard named by
 * the player's tags; only the geo_Global_Score result is drawn, while every result is counted so
 * the window is revealed once all have answered. The first answer also starts a stats refresh: a
 * "ScoresFetched" user-data flag is set to "fetching", a cloud script is run, and a coroutine
 * polls the flag each second until it reads "fetched", after which the board around the player
 * fills the "you" row. A separate path buys a ticket with virtual currency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Managers;
using strange.extensions.mediation.impl;
using PlayFab;
using PlayFab.ClientModels;

public class TournamentPopUpMediator : LobbyWindowMediator {
   
    [Inject]
    public TournamentPopUpView View { get; set; }

    [Inject]
    public AccountService AccountService { get; set; }

    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }

    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }

    [Inject]
    public GetLeaderboardCompleteSignal GetLeaderboardCompleteSignal { get; set; }

    /// <summary>
    /// Count of top-of-board requests sent by GetLeaderboard and of answers received; the window is
    /// revealed when the two match and the total is above zero.
    /// </summary>
    int _leaderboardsToFecth = 0;
    int _leaderboardsFetched = 0;

    /// <summary>
    /// Same pair for the around-the-player requests sent by OnGetUserScoreComplete.
    /// </summary>
    int _ranksToFecth = 0;
    int _ranksFetched = 0;

    /// <summary>
    /// Stops a second stats refresh from starting while one is in progress; set by the first board
    /// answer and cleared in Close or when every around-player answer has been counted.
    /// </summary>
    bool _alreadyFetching = false;

    /// <summary>
    /// The running polling coroutine, kept so it can be stopped when the mediator is registered or
    /// removed.
    /// </summary>
    Coroutine _waitForFetch;

    /// <summary>
    /// True when the global board came back empty; it then keeps the fetching mask shown and blocks
    /// the "you" row.
    /// </summary>
    public bool _showJoin = false;

    /// <summary>
    /// Important to call base, and then add your listeners
    /// </summary>
    public override void OnRegister() {
        base.OnRegister();

        // Stops any poll left from an earlier registration before new listeners are added.
        if (_waitForFetch != null) {
            StopCoroutine(_waitForFetch);
            _waitForFetch = null;
        }

        View.BuyTicketButton.onClick.AddListener(BuyTicketButtonOnClick);
        View.CloseButton.onClick.AddListener(CloseButtonOnClick);
        View.TournamentPurchaseConfirmationButton.onClick.AddListener(TournamentPurchaseConfirmationButtonOnClick);

        View.TournamentPurchaseConfirmationWindow.SetActive(false);
    }

    /// <summary>
    /// Important to call base, and then remove your listeners
    /// </summary>
    public override void OnRemove() {
        base.OnRemove();

        if (_waitForFetch != null) {
            StopCoroutine(_waitForFetch);
            _waitForFetch = null;
        }


        View.BuyTicketButton.onClick.RemoveListener(BuyTicketButtonOnClick);
        View.CloseButton.onClick.RemoveListener(CloseButtonOnClick);
        View.TournamentPurchaseConfirmationButton.onClick.RemoveListener(TournamentPurchaseConfirmationButtonOnClick);

    }

    void CloseButtonOnClick() {
        Close();
    }

    void TournamentPurchaseConfirmationButtonOnClick() {
        View.TournamentPurchaseConfirmationWindow.SetActive(false);
    }

    /// <summary>
    /// Clearing the guard here lets the next opening start a fresh stats refresh even if the last
    /// one never finished.
    /// </summary>
    protected override void Close() {
        base.Close();
        _alreadyFetching = false;
        HideWindowSignal.Dispatch("TournamentPopUpWindow");
    }

    /// <summary>
    /// Called when the window is opened, allows you to put any code that you want to execute when the window opens in here
    /// </summary>
    public override void OnShow() {
        View.TournamentPurchaseConfirmationWindow.SetActive(false);
        // The label's own text is used as the format template, its {0} replaced by the title data
        // value.
        View.PrizeValueText.text = string.Format(View.PrizeValueText.text, PlayFabDataStore.TitleData["TournamentPrize"]);
        View.BuyTicketText.text = string.Format(View.BuyTicketText.text, int.Parse(PlayFabDataStore.TitleData["TournamentStartBalance"]));
        View.CopyText.text = string.Format(View.CopyText.text, int.Parse(PlayFabDataStore.TitleData["TournamentStartBalance"]));

        // Assumes "TicketCount" is already in the user data; a missing key throws here.
        View.YouTicketCount.text = PlayFabDataStore.UserData["TicketCount"].Value;

        // Base OnShow runs only after the requests are sent.
        GetLeaderboard();

        base.OnShow();
    }

    /// <summary>
    /// Resets the counters, hides the buy, prize and leaderboard areas behind the fetching mask,
    /// destroys old panels and sends one top-of-board request per geo tag.
    /// </summary>
    void GetLeaderboard() {
        _showJoin = false;
        _leaderboardsToFecth = 0;
        _leaderboardsFetched = 0;
        View.FetchingMask.SetActive(true);
        View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(false);
        View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(false);
        View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(false);

        var panelElements = View.LeaderboardPanelRoot.GetComponentsInChildren<LeaderboardPanelElement>();
        // Walks backwards and destroys the rank rows and then each panel, so a reopened window
        // starts with no panels.
        for (int i = panelElements.Length - 1; i >= 0; i--) {

            // remove leaderboardranks
            var ranks = panelElements[i].GetComponentsInChildren<LeaderboardRankElement>();
            for (int rank = ranks.Length - 1; rank >= 0; rank--) {
                GameObject.Destroy(ranks[rank].gameObject);
            }
            // remove leaderboardpanels
            GameObject.Destroy(panelElements[i].gameObject);
        }

        // A tag such as "title.53B0.geo_Global" loses its prefix and gains "_Score", giving the
        // statistic name "geo_Global_Score"; tags without the prefix are skipped.
        for (int i = 0, l = PlayFabDataStore.PlayerTags.Count; i < l; i++) {
            string tag = PlayFabDataStore.PlayerTags[i];
            if (tag.StartsWith("title.53B0.geo_")) {
                tag = tag.Remove(0, "title.53B0.".Length);
                tag += "_Score";

                _leaderboardsToFecth += 1;
                // MaxLeaders from the view caps how many rows each board returns.
                GetLeaderboardRequest req = new GetLeaderboardRequest {
                    StartPosition = 0,
                    StatisticName = tag,
                    MaxResultsCount = View.MaxLeaders
                };
                PlayFabClientAPI.GetLeaderboard(req, OnGetLeaderboardComplete, PlayFabErrorHandler.HandlePlayFabError);
            }
        }
    }

    /// <summary>
    /// Handles each top-of-board answer: announces it, counts it, and builds the panel and rows
    /// only for the global board.
    /// </summary>
    void OnGetLeaderboardComplete(GetLeaderboardResult _res) {
        Debug.Log("OnGetLeaderboardComplete");

        // Dispatched before the View check, so listeners hear of every answer even after the
        // window is gone.
        GetLeaderboardCompleteSignal.Dispatch(_res, true);

        if (View == null) {
            return;
        }

        // Derives the panel title: "geo_Global_Score" minus "geo_" is "Global_Score", the first
        // "_" sits at index 6, and Substring(0, 6) gives "Global". The "_Score" suffix added when
        // the request was built guarantees an underscore is found.
        string id = ((GetLeaderboardRequest)_res.Request).StatisticName;
        string newId = id;
        id = id.Remove(0, "geo_".Length);
        int delimiter = id.IndexOf("_");

        id = id.Substring(0, delimiter);

        _leaderboardsFetched += 1;

        // Other geo boards are only counted; if one of them is the last to arrive it is the one
        // that reveals the window.
        if (newId != "geo_Global_Score") {
            if (_leaderboardsFetched == _leaderboardsToFecth && _leaderboardsToFecth > 0) {
                View.FetchingMask.SetActive(_showJoin);
                View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(true);
                View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(true);
                View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(true);
            }
            return;
        }

        PlayerLeaderboardEntry result = null;

        // The panel is keyed by the full statistic name so OnGetLeaderboardAroundCurrentUser can
        // find it again.
        GameObject go = Instantiate(View.LeaderboardPanelElement, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.SetParent(View.LeaderboardPanelRoot, false);
        go.transform.localScale = Vector3.one;

        LeaderboardPanelElement panel = go.GetComponent<LeaderboardPanelElement>();
        panel.LeaderboardId = newId;
        panel.LeaderboardTitle.text = id;

        bool isOnBoard = false;
        View.YouRoot.SetActive(false);

        // An empty global board means no one has a score yet, which keeps the mask up and the
        // "you" row hidden.
        _showJoin = _res.Leaderboard.Count == 0;

        // One row per entry; Position is zero-based, so the first entry shows rank 1.
        for (int i = 0, l = _res.Leaderboard.Count; i < l; i++) {
            result = _res.Leaderboard[i];
            GameObject gorank = Instantiate(View.LeaderboardRankElement, Vector3.zero, Quaternion.identity) as GameObject;
            gorank.transform.SetParent(panel.LeaderboardRankRoot, false);
            gorank.transform.localScale = Vector3.one;

            LeaderboardRankElement rank = gorank.GetComponent<LeaderboardRankElement>();
            rank.UserName.text = result.DisplayName;
            rank.UserRank.text = (result.Position + 1).ToString();
            rank.UserScore.text = result.StatValue.ToString();
            rank.UserName.color = View.NormalLeaderboardColor;
            rank.UserRank.color = View.NormalLeaderboardColor;
            rank.UserScore.color = View.NormalLeaderboardColor;

            if (result.PlayFabId == PlayFabDataStore.PlayFabId) {
                Debug.Log("Found player in top...");
                isOnBoard = true;
            }
        }

        Debug.Log("_leaderboardsFetched : " + _leaderboardsFetched + " _leaderboardsToFecth: " + _leaderboardsToFecth);
        // Reveals the window only once every counted request has answered.
        if (_leaderboardsFetched == _leaderboardsToFecth && _leaderboardsToFecth > 0) {
            View.FetchingMask.SetActive(_showJoin);
            View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(true);
            View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(true);
            View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(true);
        }

        // Only the first board answer of a showing starts the stats refresh.
        if (!_alreadyFetching) {
            _alreadyFetching = true;
            // If the flag already reads "fetching", the flag write is skipped and the cloud script
            // runs straight away.
            if (PlayFabDataStore.UserData.ContainsKey("ScoresFetched") && PlayFabDataStore.UserData["ScoresFetched"].Value == "fetching") {

                ExecuteCloudScriptRequest executeCloudScriptRequest = new ExecuteCloudScriptRequest {
                    FunctionName = "GetTournamentStats",
                    GeneratePlayStreamEvent = true,
                };
                PlayFabClientAPI.ExecuteCloudScript(executeCloudScriptRequest,
                    (cloudScriptResult) => {
                        Debug.Log("executed cloudscript to GetTournamentStats");
                    },
                    PlayFabErrorHandler.HandlePlayFabError
                );

                // Polls the flag one second after the script is sent.
                _waitForFetch = StartCoroutine(WaitForFetchDelay(1f));

            } else {

                // Otherwise the flag is written as "fetching" first, and the script and poll start
                // only after that write succeeds.
                Dictionary<string, string> data = new Dictionary<string, string> {
                    { "ScoresFetched", "fetching" },
                };

                PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest {
                    Data = data
                },
                result => {
                    // The window may have closed while the write was in flight.
                    if (View == null) {
                        return;
                    }

                    ExecuteCloudScriptRequest executeCloudScriptRequest = new ExecuteCloudScriptRequest {
                        FunctionName = "GetTournamentStats",
                    };
                    PlayFabClientAPI.ExecuteCloudScript(executeCloudScriptRequest,
                     cloudScriptResult => {
                         Debug.Log("executed cloudscript to GetTournamentStats");
                     },
                         PlayFabErrorHandler.HandlePlayFabError
                    );

                    _waitForFetch = StartCoroutine(WaitForFetchDelay(1f));
                },
                error => {
                    Debug.Log("Error executing UpdateUserDataRequest");
                    PlayFabErrorHandler.HandlePlayFabError(error);
                });
            }
        }
    }

    /// <summary>
    /// Waits about _time seconds, reads the "ScoresFetched" flag from the server, copies it into
    /// the local store and either proceeds or schedules itself again.
    /// </summary>
    IEnumerator WaitForFetchDelay(float _time) {
        Debug.Log("WaitForFetchDelay");
        float timePassed = 0;
        // Counts frame deltas, so the wait follows game time and starts one frame after the call.
        while (timePassed < _time) {
            yield return null;
            timePassed += Time.deltaTime;
        }

        // Cleared before the request so a restart below replaces a finished handle, not a live
        // one.
        _waitForFetch = null;

        var dataKeys = new List<string>();
        dataKeys.Add("ScoresFetched");

        GetUserDataRequest getUserDataRequest = new GetUserDataRequest {

            Keys = dataKeys,
            PlayFabId = PlayFabDataStore.PlayFabId,
        };

        PlayFabClientAPI.GetUserData(getUserDataRequest,
            result => {
                if (View == null) {
                    return;
                }

                // If the server has no flag at all, polling stops here and no further step runs.
                if (result.Data.ContainsKey("ScoresFetched")) {

                    if (!PlayFabDataStore.UserData.ContainsKey("ScoresFetched")) {
                        PlayFabDataStore.UserData.Add("ScoresFetched", result.Data["ScoresFetched"]);
                    } else {
                        PlayFabDataStore.UserData["ScoresFetched"] = result.Data["ScoresFetched"];
                    }

                    // Any value other than "fetched" schedules another one-second poll, so polling
                    // continues until that value appears or the window is removed.
                    if (result.Data["ScoresFetched"].Value == "fetched") {
                        OnGetUserScoreComplete();
                    } else {
                        _waitForFetch = StartCoroutine(WaitForFetchDelay(1f));
                    }

                }
            },
   error => {
       Debug.Log("Error executing UpdateUserDataRequest");
       PlayFabErrorHandler.HandlePlayFabError(error);
   });
    }

    /// <summary>
    /// Sends one around-the-player request per geo tag, using the same tag-to-statistic mapping as
    /// GetLeaderboard, and counts them.
    /// </summary>
    void OnGetUserScoreComplete() {
        Debug.Log("OnGetUserScoreComplete");
        _ranksFetched = 0;
        _ranksToFecth = 0;
        for (int i = 0, l = PlayFabDataStore.PlayerTags.Count; i < l; i++) {
            string tag = PlayFabDataStore.PlayerTags[i];
            if (tag.StartsWith("title.53B0.geo_")) {
                tag = tag.Remove(0, "title.53B0.".Length);
                tag += "_Score";

                _ranksToFecth += 1;
                // Three entries centred on the player are enough to find the player's own row.
                GetLeaderboardAroundCurrentUserRequest req = new GetLeaderboardAroundCurrentUserRequest {
                    MaxResultsCount = 3,
                    StatisticName = tag
                };
                PlayFabClientAPI.GetLeaderboardAroundCurrentUser(req, OnGetLeaderboardAroundCurrentUser, PlayFabErrorHandler.HandlePlayFabError);
            }
        }
    }

    /// <summary>
    /// Fills the "you" row from the global board's around-player answer and clears the refresh
    /// guard when all answers are counted.
    /// </summary>
    void OnGetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserResult result) {
        Debug.Log("OnGetLeaderboardAroundCurrentUser");

        if (View == null) {
            Debug.Log("View == null");
            return;
        }

        Debug.Log("View != null");

        // Counted before the id check so every answer adds to the total.
        _ranksFetched += 1;

        string id = ((GetLeaderboardAroundCurrentUserRequest)result.Request).StatisticName;
        Debug.Log("leaderboardId:" + id);
        foreach (Transform t in View.LeaderboardPanelRoot) {
            // For any board other than the global one the method returns on the first child panel,
            // before the final count check; it reaches that check only when the root has no
            // children.
            if (id != "geo_Global_Score") {
                Debug.Log("leaderboardId != geo_Global_Score");
                return;
            }
            Debug.Log("leaderboardId == geo_Global_Score");

            LeaderboardPanelElement panelEle = t.gameObject.GetComponent<LeaderboardPanelElement>();

            if (panelEle == null) {
                continue;
            }
            Debug.Log(panelEle.LeaderboardId + ":" + id);
            if (panelEle.LeaderboardId == id) {
                Debug.Log("Test 123");
                View.YouRoot.SetActive(false);

                // The "you" row is a fixed element in the view, not an instantiated row.
                LeaderboardRankElement rank = View.YouRank;

                for (int i = 0, l = result.Leaderboard.Count; i < l; i++) {
                    if (result.Leaderboard[i].PlayFabId == PlayFabDataStore.PlayFabId) {
                        // Shown only with a positive score and a non-empty global board; otherwise
                        // the row stays hidden after the SetActive(false) above.
                        if (result.Leaderboard[i].StatValue > 0 && !_showJoin) {
                            rank.UserName.text = result.Leaderboard[i].DisplayName;
                            rank.UserRank.text = (result.Leaderboard[i].Position + 1).ToString();
                            rank.UserScore.text = result.Leaderboard[i].StatValue.ToString();
                            rank.UserName.color = View.NormalLeaderboardColor;
                            rank.UserRank.color = View.NormalLeaderboardColor;
                            rank.UserScore.color = View.NormalLeaderboardColor;
                            View.YouRoot.SetActive(true);
                        }
                        break;
                    }
                }
            }
        }

        // Lets the next first board answer start a new refresh.
        if (_ranksFetched == _ranksToFecth) {
            _alreadyFetching = false;
        }
    }

    /// <summary>
    /// Buys one entry with the "CD" virtual currency at the price held in title data under
    /// "TournamentStartBalance".
    /// </summary>
    void BuyTicketButtonOnClick() {
        PurchaseItemRequest r = new PurchaseItemRequest() {
            CatalogVersion = "Boosts",
            ItemId = "TournementEntry",
            Price = int.Parse(PlayFabDataStore.TitleData["TournamentStartBalance"]),
            VirtualCurrency = "CD",
        };
        PlayFabClientAPI.PurchaseItem(r, OnBuyTicketComplete, (balErr) => {
            Debug.Log("Error executing cloudscript 'PurchaseTournamentTicket'");
            PlayFabErrorHandler.HandlePlayFabError(balErr);
        });
    }

    void OnBuyTicketComplete(PurchaseItemResult result) {
        // Updates the local count without re-reading the server, for example "4" becomes "5".
        int updateCount = int.Parse(PlayFabDataStore.UserData["TicketCount"].Value);
        updateCount += 1;
        PlayFabDataStore.UserData["TicketCount"].Value = updateCount.ToString();
        View.YouTicketCount.text = PlayFabDataStore.UserData["TicketCount"].Value;

        // Uses the label's own text as the format template, like the labels in OnShow.
        View.TournamentPurchaseConfirmationText.text = string.Format(View.TournamentPurchaseConfirmationText.text, int.Parse(PlayFabDataStore.TitleData["TournamentStartBalance"]));
        View.TournamentPurchaseConfirmationWindow.SetActive(true);
        // Asks the account service to reload the currency balances after the charge.
        AccountService.GetUserVirtualCurrency();
    }
}
