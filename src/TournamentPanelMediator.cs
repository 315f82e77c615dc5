/*
 * Runs the tournament panel: it picks the next scheduled event, shows a countdown, and decides
 * whether the buy, enter or join button appears. At startup the ticket count is fetched, then the
 * schedule, and OnGetTickets then picks the button from the ticket state. A start message from the
 * server is held in _wantToStartTournament and applied only once the game state is PLAYING_GAME.
 * While the tournament runs, winning spins are sent as score updates, and server leaderboards are
 * padded with generated bots up to numEntriesMin. The end message pads the results in the same
 * way, resets the flags, clears the rows, disconnects the client and fetches the schedule again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using strange.extensions.mediation.impl;

using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine.Networking;
using System.Collections;

public class TournamentPanelMediator : Mediator {

	// Injected Fields
	[Inject] public CoreSlotsSettings CoreSlotsSettings { get; set; }
	[Inject] public TournamentPanelView View { get; set; }
	[Inject] public StartupFinishedSignal StartupFinishedSignal { get; set; }
	[Inject] public GetTournamentTicketCountSignal GetTournamentTicketCountSignal { get; set; }
	[Inject] public GetTournamentTicketCountCompleteSignal GetTournamentTicketCountComplete { get; set; }
	[Inject] public TournamentData TournamentData { get; set; }
	[Inject] public PurchaseItemSignal PurchaseEntrySignal { get; set; }
	[Inject] public PurchaseItemResponseSignal PurchaseTicketComplete { get; set; }
	[Inject] public ConnectClientSignal ConnectClientSignal { get; set; }
	[Inject] public GetScheduleSignal GetScheduleSignal { get; set; }
	[Inject] public GetScheduleCompleteSingal GetScheduleCompleteSingal { get; set; }
	[Inject] public MatchmakeSignal MatchmakeSignal { get; set; }
	[Inject] public MatchmakeResponseSignal MatchmakeResponseSignal { get; set; }
	[Inject] public NetworkingSettings NetworkingSettings { get; set; }


	[Inject] public RegisterHandlerSignal RegisterHandlerSignal { get; set; }

	[Inject] public PlayFabDataStore PlayFabDataStore { get; set; }
	[Inject] public UpdateUserTitleDisplayNameSignal UpdateUserTitleDisplayNameSignal { get; set; }
	[Inject] public UpdateUserTitleDisplayNameResponseSignal UpdateUserTitleDisplayNameResponseSignal { get; set; }
	[Inject] public SendPingToServerSignal SendPingToServerSignal { get; set; }
	[Inject] public ShowWindowSignal ShowWindowSignal { get; set; }
	[Inject] public StorePurchaseSuccess StorePurchaseSuccess { get; set; }
	[Inject] public OnSpinSignal        OnSpinSignal        { get; set; }
	[Inject] public OnTournamentHasStartedSignal OnEnterTournamentSignal { get; set; }
	[Inject] public OnExitTournamentSignal OnExitTournamentSignal { get; set; }

	[Inject] public StartSplashScreenSignal StartSplashScreenSignal { get; set; }
	[Inject] public GameStateChangeSignal GameStateChangeSignal { get; set; }
	[Inject] public GetTournamentRunningInfo GetTournamentRunningInfo { get; set; }
	[Inject] public PlayerHasJoinedRoomSignal PlayerHasJoinedRoomSignal { get; set; }
	[Inject] public SlotGameResources GameResources { get; set; }

	// Private
	// Tournament Info
	private TournementEvent _nextEvent;

	// Settings
	private string _username = string.Empty;
	/// <summary>
	/// Captured in OnFinishedLoading before FixedUpdate first whitens the join text, so the
	/// original color can be restored each time the join window opens.
	/// </summary>
	private Color _JoinButtonColor;
	
	/// <summary>
	/// Set when joining the room succeeds and cleared when the tournament ends; together with
	/// _hasStarted it stops OnGetTickets from swapping buttons during a tournament.
	/// </summary>
	private bool _isJoined;
	/// <summary>
	/// Set by OnTournamentStart; spins are reported and leaderboard messages applied only while
	/// this is true.
	/// </summary>
	private bool _hasStarted;
	/// <summary>
	/// Read only by FixedUpdate, where false (or an empty _username) lets an empty, unfocused
	/// username field be prefilled with the PlayFab id.
	/// </summary>
	private bool _isUsernameEntered;
	private int _numRowsToShow = 3;


	/// <summary>
	/// One row view per leaderboard position, parallel to _surroundingLeaderboards and of the same
	/// length; both are null whenever DestoryLeaderboards has run.
	/// </summary>
	private LeaderBoardRowView[] _topLeaderboards;
	private LeaderBoardRowView[] _surroundingLeaderboards;

	private MiniGameRewardRowView[] _rewardRows;
	/// <summary>
	/// Kept sorted by descending Amount after UpdateBots; padding always reads it from index 0, so
	/// it must hold at least numEntriesMin minus the real player count.
	/// </summary>
	private List<BotInfo> _botsInfo= new List<BotInfo>();
	/// <summary>
	/// Minimum leaderboard length. With 3 real players, bots fill positions 3 to 9.
	/// </summary>
	public int numEntriesMin = 10;

	/// <summary>
	/// Last state from GameStateChangeSignal, compared against eGameState.PLAYING_GAME to decide
	/// whether a start can be applied now.
	/// </summary>
	public int _currState;
	/// <summary>
	/// True between receiving a start message and applying it; OnTournamentStart clears it.
	/// </summary>
	private bool _wantToStartTournament = false;
	/// <summary>
	/// Kept because the deferred start and OnTournamentStart both read the time, currency and
	/// rewards from it after the network handler returns.
	/// </summary>
	private TournamentStartMessage _tournamentStartMessage;

	/// <summary>
	/// Player score at the previous leaderboard update; bots are re-rolled only when it changes.
	/// GenerateBotsList resets it to 0.
	/// </summary>
	public int lastScore = 0;

	public override void OnRegister()
	{
		// A purchase made in the store comes back through StorePurchaseSuccess, which refreshes
		// the ticket count in OnInventoryChange.
		View.BuyTicketButton.onClick.AddListener(()=>{ShowWindowSignal.Dispatch("StoreWindow");});
		View.EnterButton.onClick.AddListener(OnEnterTournamentClicked);
		View.JoinButton.onClick.AddListener(OnJoinTournamentClicked);

		// Listen for Pong
		NetworkingSettings.Client.RegisterHandler(TournamentMessageTypes.PongKeepAlive, OnPongRecieved);
		NetworkingSettings.Client.RegisterHandler(TournamentMessageTypes.TournamentStartMessage, OnTournamentStartRequest);
		NetworkingSettings.Client.RegisterHandler(TournamentMessageTypes.TournamentEndMessage, OnTournamnetEnd);
		NetworkingSettings.Client.RegisterHandler(TournamentMessageTypes.ServerUpdatedLeaderboard, UpdateLeaderboards);
		
		PlayerHasJoinedRoomSignal.AddListener(OnPlayerJoinedRoom);
		GameStateChangeSignal.AddListener(OnGameStateChange);

		// Signals
		StorePurchaseSuccess.AddListener(OnInventoryChange);
		// AddOnce, so the load sequence in OnFinishedLoading runs for the first startup only.
		StartupFinishedSignal.AddOnce(OnFinishedLoading);
		OnSpinSignal.AddListener(OnSpin);
		// Bots must exist before any leaderboard message arrives, because padding indexes
		// _botsInfo directly.
		GenerateBotsList(numEntriesMin);
		View.TogglePanelButton.onClick.AddListener(
			()=>{
				View.LeaderboardRoot.SetActive(!View.LeaderboardRoot.activeSelf);
				// Reads the state the previous line has already flipped, so the rewards panel
				// always ends opposite the leaderboard; an active leaderboard becomes hidden and
				// the rewards become shown.
				View.RewardsRoot.SetActive(!View.LeaderboardRoot.activeSelf);
			}
		);
		// On first registration the row arrays are null, so this only hides LeaderboardRoot.
		DestoryLeaderboards();
		View.PlayingTournamentRoot.SetActive(false);
		base.OnRegister ();
	}

	public override void OnRemove()
	{
		// Removes by the same method references that OnRegister added, so the shared client and
		// signals stop calling into this mediator.
		View.EnterButton.onClick.RemoveListener(OnEnterTournamentClicked);
		View.JoinButton.onClick.RemoveListener(OnJoinTournamentClicked);
		NetworkingSettings.Client.UnregisterHandler(TournamentMessageTypes.PongKeepAlive);
		NetworkingSettings.Client.UnregisterHandler(TournamentMessageTypes.TournamentStartMessage);
		NetworkingSettings.Client.UnregisterHandler(TournamentMessageTypes.TournamentEndMessage);
		NetworkingSettings.Client.UnregisterHandler(TournamentMessageTypes.ServerUpdatedLeaderboard);
		PlayerHasJoinedRoomSignal.RemoveListener(OnPlayerJoinedRoom);
		GameStateChangeSignal.RemoveListener(OnGameStateChange);
		StorePurchaseSuccess.RemoveListener(OnInventoryChange);
		StartupFinishedSignal.RemoveListener(OnFinishedLoading);
		OnSpinSignal.RemoveListener(OnSpin);
		base.OnRemove ();
	}

	void FixedUpdate()
	{
		// With no future event, _nextEvent is null and the countdown stops updating.
		if (_nextEvent != null)
		{
			DateTime CurrTime = DateTime.Now;
			// Once the start time passes, OnGetSchedule picks the next future event, so this
			// branch fires for one step per event.
			if (CurrTime > _nextEvent.StartTime)
			{
				OnGetSchedule();
			}

			// Join window: TimeForJoinInSec = 300 with a start of 12:00:00 and a current time of
			// 11:57:00 gives 12:02 > 12:00 and 11:57 < 12:00, so joining opens with 3:00 left.
			if (CurrTime.AddSeconds(TournamentData.TimeForJoinInSec) > _nextEvent.StartTime && CurrTime < _nextEvent.StartTime)
			{
				var timeLeft = _nextEvent.StartTime - CurrTime;
				if (_isJoined == true)
				{
					View.TimerStatus.fontSize = View.HasJoinedFontSize;
					// Argument 0 (hours) is not referenced, so only minutes and seconds appear; 3
					// minutes 5 seconds shows as 3:05.
					View.TimerStatus.text = string.Format("Ready!          STARTS IN {1}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
				}
				else
				{
					
					View.TimerStatus.fontSize = View.JoinFontSize;
					View.TimerStatus.color = View.StandardTimerColor;
					View.TimerStatus.text = string.Format("Join! STARTS IN {1}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
				}

				View.JoinButton.interactable = true;
				View.JoinButtonText.color = _JoinButtonColor;
				if(_isUsernameEntered == false || string.IsNullOrEmpty(_username))
				{
					// Prefills only an empty field that isn't focused, so text the player is
					// typing is never overwritten.
					if(string.IsNullOrEmpty(View.UsernameField.text) && View.UsernameField.isFocused == false)
					{
						View.UsernameField.text = PlayFabDataStore.PlayFabId;
					}

				}

			}
			else
			{
				// Outside the join window the time shows as H:MM:SS; for example, 1h 2m 3s shows
				// as 1:02:03. TimeSpan.Hours excludes whole days.
				View.TimerStatus.fontSize = View.EnterFontSize;
				View.TimerStatus.color = View.StandardTimerColor;
				TimeSpan timeTil = _nextEvent.StartTime - CurrTime;
				View.TimerStatus.text = string.Format("STARTS IN {0}:{1:00}:{2:00}", timeTil.Hours, timeTil.Minutes, timeTil.Seconds);
				View.JoinButton.interactable = false;
				View.JoinButtonText.color = Color.white;
			}
		}
	}

	void OnTournamnetEnd(NetworkMessage netMsg)
	{
		// Hidden even when the message can't be read; the schedule is refetched in both cases.
		View.PlayingTournamentRoot.SetActive(false);

		TournamentEndMessage EndMessage = netMsg.ReadMessage<TournamentEndMessage>();
		if (EndMessage != null)
		{
			// Update bots.
			UpdateBots(EndMessage.TopPlayers[EndMessage.TopPlayers.Count - 1].ScoreValue);

			int currBot = 0;
			if( _botsInfo == null || _botsInfo.Count == 0)
			{
				GenerateBotsList(numEntriesMin);
			}
			// Pads to numEntriesMin. With 4 real players, bots 0 to 5 take positions 4 to 9.
			for(int i = EndMessage.TopPlayers.Count; i < numEntriesMin; i++)
			{
				var leaderboard = new LeaderboardEntry()
				{
					Position = i,
					PlayerName = _botsInfo[currBot].Name,
					ScoreValue = _botsInfo[currBot].Amount
				};
				EndMessage.TopPlayers.Add(leaderboard);
				currBot++;
			}

			// Disable timers, our tournament is finished
			_isJoined = false;
			_hasStarted = false;

			View.TimerStatus.gameObject.SetActive(true);
			View.TimerLabel.gameObject.SetActive(true);

			DestoryLeaderboards();
			DestoryRewardRows();

			// The listener is added before the dispatch, so a completion that fires during
			// Dispatch is not missed.
			GetTournamentTicketCountComplete.AddOnce(OnGetTickets);
			GetTournamentTicketCountSignal.Dispatch();


			// Listeners receive the padded message, bots included.
			OnExitTournamentSignal.Dispatch(EndMessage);
			NetworkingSettings.Client.Disconnect();
		}
		GetTournementSchedule();
	}

	void OnPlayerJoinedRoom(PlayerJoinedRoomMessage playerJoinedMsg)
	{
		if(playerJoinedMsg.Succeeded)
		{
			// The ticket is consumed by joining, so a later OnGetTickets won't show the join
			// button for it.
			TournamentData.EntryTicket = null;
			_isJoined = true;
			View.JoinButton.gameObject.SetActive(false);
			// The first keep-alive ping; each pong answers with the next.
			SendPingToServerSignal.Dispatch(true, new PingKeepAliveMessage { PlayerId = PlayFabDataStore.PlayFabId });
		}
		else
		{
			// On failure the join button comes back so the player can try again.
			View.JoinButton.gameObject.SetActive(true);
		}
	}

	public void OnGameStateChange(int newState)
	{
		_currState = newState;
		// Applies a start that arrived while the player was outside the game.
		if(_currState == (int)eGameState.PLAYING_GAME)
		{
			if(_wantToStartTournament)
			{
				OnTournamentStart(_tournamentStartMessage.TournamentTimeInSec, _tournamentStartMessage.StartingCurrency);
			}
		}

	}

	void OnTournamentStartRequest(NetworkMessage netMsg)
	{
		// A message that can't be read is ignored, leaving all state as it was.
		TournamentStartMessage StartMessage = netMsg.ReadMessage<TournamentStartMessage>();
        if (StartMessage != null)
        {
			// Start our game, if we are here already
			_tournamentStartMessage = StartMessage;

			_wantToStartTournament = true;
			if(_currState == (int)eGameState.PLAYING_GAME)
			{
				OnTournamentStart(_tournamentStartMessage.TournamentTimeInSec, _tournamentStartMessage.StartingCurrency);
			}
			// The username field and timer are hidden as soon as the start arrives, even if the
			// start itself is deferred.
			View.UsernameField.gameObject.SetActive(false);
			View.TimerStatus.gameObject.SetActive(false);
			View.TimerLabel.gameObject.SetActive(false);
		}
	}

	public void OnTournamentStart(float tournamentTimeInSec, int startingCurrency)
	{
		// Needs _tournamentStartMessage to be set, which only OnTournamentStartRequest does.
		OnEnterTournamentSignal.Dispatch(tournamentTimeInSec, startingCurrency, _tournamentStartMessage.TournamentRewards);	
		_hasStarted = true;
		_wantToStartTournament = false;
		CreateRewardRows(_tournamentStartMessage.TournamentRewards);
		View.PlayingTournamentRoot.SetActive(true);
	}

	public void OnSpin(SpinResultsData spinResultsData)
	{
		// Only send spins if we are in the tournament
		if(_hasStarted == true && spinResultsData.Winnings > 0)
		{
			NetworkingSettings.Client.Send(TournamentMessageTypes.PlayerScoreUpdate, new PlayerScoreUpdateMessage
				{
					ScoreValue = (int)spinResultsData.Winnings,
					PlayerId = PlayFabDataStore.PlayFabId
				}
			);
			View.MyLeaderBoardRowView.AddScoreText((int)spinResultsData.Winnings);
		}
	}

	void OnPongRecieved(NetworkMessage netmsg)
	{
		PongKeepAliveMessage pongMsg = netmsg.ReadMessage<PongKeepAliveMessage>();
		if (pongMsg != null)
		{
			// Replies with the id the pong carried, so the keep-alive continues for as long as the
			// server keeps answering.
			SendPingToServerSignal.Dispatch(false, new PingKeepAliveMessage
				{
					PlayerId = pongMsg.PlayerId
				}
			);
		}
	}

	// Async Load of Schedule finished
	// Async Load of Tickets finished
	// Can be updated from purchasing
	void OnFinishedLoading()
	{
		// Tournament settings come from title data first, because the countdown and the schedule
		// read TournamentData. All three buttons stay hidden until the ticket state is known.
		TournamentData.SetData(PlayFabDataStore.TitleData);
		View.EnterButton.gameObject.SetActive(false);
		View.BuyTicketButton.gameObject.SetActive(false);
		_JoinButtonColor = View.JoinButtonText.color;
		View.JoinButton.gameObject.SetActive(false);
		// Chain: ticket count, then schedule, then OnGetSchedule, which calls OnGetTickets to
		// choose a button.
		GetTournamentTicketCountComplete.AddOnce(GetTournementSchedule);
		GetTournamentTicketCountSignal.Dispatch();
	}

	void GetTournementSchedule()
	{
		// Listener before dispatch, so a synchronous completion is still handled.
		GetScheduleCompleteSingal.AddOnce(OnGetSchedule);
		GetScheduleSignal.Dispatch();
	}

	void OnGetSchedule()
	{
		 // Takes the first event in list order whose start is still ahead; null when none remain.
		 _nextEvent = TournamentData.TournementEvents.FirstOrDefault(ev => ev.StartTime > System.DateTime.Now);
		 OnGetTickets();
	}
	void OnGetTickets()
	{
		// Button choice is frozen during a tournament so the panel isn't disturbed.
		if(_hasStarted || _isJoined)
			return;

		// Priority: an owned entry ticket shows Join, otherwise a positive ticket count shows
		// Enter, otherwise Buy.
		if( TournamentData.EntryTicket != null && !string.IsNullOrEmpty(TournamentData.EntryTicket.ItemId))
		{
			View.BuyTicketButton.gameObject.SetActive(false);
			View.EnterButton.gameObject.SetActive(false);
			View.JoinButton.gameObject.SetActive(true);
		}
		else if(TournamentData.Tickets > 0)
		{

			View.BuyTicketButton.gameObject.SetActive(false);
			View.JoinButton.gameObject.SetActive(false);
			View.EnterButton.gameObject.SetActive(true);
		}
		else
		{
			View.JoinButton.gameObject.SetActive(false);
			View.EnterButton.gameObject.SetActive(false);
			View.BuyTicketButton.gameObject.SetActive(true);
		}
	}



	
	void OnJoinTournamentClicked()
	{
		// Show Tournament Login Window
		ShowWindowSignal.Dispatch("TournamentLoginWindow");
	}

	void OnEnterTournamentClicked()
	{
		PurchaseTicketComplete.AddOnce(OnEnterTournament);
		
		PlayFab.ClientModels.PurchaseItemRequest cloudPurchaseRequest = new PlayFab.ClientModels.PurchaseItemRequest()
		{
			ItemId = "TournementEntry",
			VirtualCurrency = "TK",
			Price = 1
		};
		
		// Spends one TK to buy the entry item through PlayFab. The Enter button stays disabled
		// until the success or failure callback re-enables it.
		PlayFab.PlayFabClientAPI.PurchaseItem(cloudPurchaseRequest, OnEnterTournament, OnEnterTournamentFailed);
		View.EnterButton.interactable = false;
		View.EnterButtonText.color = CoreSlotsSettings.DeactivatedTextColor;
	}
	
	void OnEnterTournament(PlayFab.ClientModels.PurchaseItemResult result)
	{
		// Unity's bool conversion is false for a destroyed object, so a late PlayFab callback is
		// dropped after this mediator is gone.
		if(!this)
			return;
		_nextEvent = TournamentData.TournementEvents.FirstOrDefault(ev => ev.StartTime > System.DateTime.Now);
		// The first purchased item is stored as the entry ticket, which makes OnGetTickets show
		// Join.
		TournamentData.EntryTicket = result.Items[0];
		OnGetTickets();
		// Fresh bots for the coming tournament; this also resets lastScore to 0.
		GenerateBotsList(numEntriesMin);
		View.EnterButton.interactable = true;
		View.EnterButtonText.color = CoreSlotsSettings.ActiveTextColor;
	}

	void OnEnterTournamentFailed(PlayFab.PlayFabError error)
	{
		if(!this)
			return;
		// Restores Enter so the purchase can be retried.
		View.EnterButton.gameObject.SetActive(true);
		View.EnterButton.interactable = true;
		View.EnterButtonText.color = CoreSlotsSettings.ActiveTextColor;
	}

	public void OnInventoryChange(string itemID, float amountGained)
	{
		// Item and amount are ignored; any store purchase triggers a full ticket refresh.
		GetTournamentTicketCountComplete.AddOnce(OnGetTickets);
		GetTournamentTicketCountSignal.Dispatch();
	}




	// Leaderboards Stuff
	public void CreateInitialLeaderboards(int numRowsInLeaderboard, int numUsed)
	{
		// Old rows are destroyed first, so calling this again rebuilds rather than appends.
		DestoryLeaderboards();
		
		_topLeaderboards = new LeaderBoardRowView[numRowsInLeaderboard];
		_surroundingLeaderboards = new LeaderBoardRowView[numRowsInLeaderboard];
		for(int lbIdx=0;lbIdx<numRowsInLeaderboard;lbIdx++)
		{
			var TopGO = GameObject.Instantiate(View.TournamentRowPF) as GameObject;
			var TopLBV = TopGO.GetComponent<LeaderBoardRowView>();
			_topLeaderboards[lbIdx] = TopLBV;
			
			TopGO.transform.SetParent(View.TopLeaderBoards.transform);
			TopGO.transform.localScale = Vector3.one;

			var surGO = GameObject.Instantiate(View.TournamentRowPF) as GameObject;
			var surLBV = surGO.GetComponent<LeaderBoardRowView>();
			_surroundingLeaderboards[lbIdx] = surLBV;
			
			surGO.transform.SetParent(View.SurroundingLeaderBoards.transform);
			surGO.transform.localScale = Vector3.one;
			
			// Rows at or beyond numUsed stay in the layout but are made invisible through a
			// CanvasGroup with alpha 0.
			if(lbIdx >= numUsed)
			{
				CanvasGroup cgroup = _topLeaderboards[lbIdx].gameObject.GetOrAddComponent<CanvasGroup>();
				cgroup.alpha = 0f;
				cgroup = _surroundingLeaderboards[lbIdx].gameObject.GetOrAddComponent<CanvasGroup>();
				cgroup.alpha = 0f;
			}
					
		}

		// The board starts transparent and fades in through the coroutine.
		CanvasGroup canvasGroup = View.LeaderboardRoot.GetOrAddComponent<CanvasGroup>();
		canvasGroup.alpha = 0f;
		StartCoroutine(ActivateLeaderBordsVisuals());
	}

	public IEnumerator ActivateLeaderBordsVisuals()
	{
		// After 0.3 seconds, alpha rises by 0.05 per frame (about 20 frames from 0), and the
		// scroll is pinned to the top each frame.
		yield return new WaitForSeconds(0.3f);
		CanvasGroup canvasGroup = View.LeaderboardRoot.GetOrAddComponent<CanvasGroup>();
		while(canvasGroup.alpha != 1)
		{
			canvasGroup.alpha += 0.05f;
			View.TournamentScrollRect.verticalNormalizedPosition = 1;
			yield return null;
		}
	}
	

	public void DestoryLeaderboards()
	{
		// The null test sits in the loop condition, so with no rows this only clears the fields
		// and hides the root.
		for(int lbIdx=0;_topLeaderboards != null && lbIdx<_topLeaderboards.Length;lbIdx++)
		{
			GameObject.Destroy(_topLeaderboards[lbIdx].gameObject);
			_topLeaderboards[lbIdx] = null;
		}
		
		for(int lbIdx=0;_surroundingLeaderboards != null && lbIdx<_surroundingLeaderboards.Length;lbIdx++)
		{
			GameObject.Destroy(_surroundingLeaderboards[lbIdx].gameObject);
			_surroundingLeaderboards[lbIdx] = null;
		}
		
		_topLeaderboards = null;
		_surroundingLeaderboards = null;
		View.LeaderboardRoot.SetActive(false);
	}

	public void UpdateLeaderboards (NetworkMessage netmsg)
	{
		Debug.Log("UpdateLeaderBoards");
		Debug.Log("UpdateLeaderBoards: " + netmsg.ToString());
		// The message is read before the gate, then ignored unless the player has both started and
		// joined.
		ServerUpdatedLeaderboardMessage updatedLeaderboard = netmsg.ReadMessage<ServerUpdatedLeaderboardMessage>();
		if(_hasStarted && _isJoined && updatedLeaderboard != null)
		{
			UpdateLeaderboards(updatedLeaderboard);
		}
	}

	public void UpdateLeaderboards(ServerUpdatedLeaderboardMessage updatedLeaderboard)
	{
		// Bots are re-rolled only when the player's score has changed, with the last top player's
		// score as the ceiling.
		if(lastScore != updatedLeaderboard.ThisPlayerData.ScoreValue)
		{
			UpdateBots(updatedLeaderboard.TopPlayers[updatedLeaderboard.TopPlayers.Count - 1].ScoreValue);
		}
		var currBot = 0;
		for(var i = updatedLeaderboard.TopPlayers.Count; i < numEntriesMin; i++)
		{
			var leaderboard = new LeaderboardEntry()
			{
				Position = i,
				PlayerName = _botsInfo[currBot].Name,
				ScoreValue = _botsInfo[currBot].Amount
			};
			updatedLeaderboard.TopPlayers.Add(leaderboard);
			currBot++;
		}
		// Listeners receive the list already padded with bots.
		GetTournamentRunningInfo.Dispatch(updatedLeaderboard);

		UpdateLeaderboards(updatedLeaderboard.ThisPlayerData, 
		                   updatedLeaderboard.TopPlayers,
						   updatedLeaderboard.SurroundingPlayers
		);
		// Stored after the rows are drawn, so the next message compares against this score.
		lastScore = updatedLeaderboard.ThisPlayerData.ScoreValue;
	}
	
	// Leaderboards Stuff
	public void UpdateLeaderboards(LeaderboardEntry mine, List<LeaderboardEntry> top, List<LeaderboardEntry> surr)
	{
		// Runs only while a start is pending or the tournament is running.
		if(_wantToStartTournament || _hasStarted)
		{
			if(_topLeaderboards == null || _surroundingLeaderboards == null || _topLeaderboards.Length < top.Count)
			{
				// Rows are created once per tournament, sized to at least numEntriesMin, and all
				// of them are visible because both arguments are the same. They are rebuilt after
				// DestoryLeaderboards has nulled the arrays, or for a longer top list.
				// Rebuilding hides the board, so one the player has open is shown again.
				bool shown = View.LeaderboardRoot.activeSelf;
				CreateInitialLeaderboards(top.Count < numEntriesMin ? numEntriesMin : top.Count, top.Count < numEntriesMin ? numEntriesMin :top.Count);
				View.LeaderboardRoot.SetActive(shown);
			}
			
			View.MyLeaderBoardRowView.SetText(mine);
			
			int currPos = 0;
			
			for(currPos = 0; currPos < top.Count; currPos++)
			{
				// Positions are rewritten to zero-based list order, overriding whatever the sender
				// set.
				top[currPos].Position = currPos;
				_topLeaderboards[currPos].SetText(top[currPos]);
			}
			int currBot = 0;
			// When called from the message overload, the top list is already padded to
			// numEntriesMin, so this loop adds nothing. It fills rows only when a shorter list is
			// passed in directly.
			for(; currPos < numEntriesMin && currPos < _topLeaderboards.Length; currPos++)
			{
				_topLeaderboards[currPos].SetText(new LeaderboardEntry
					{
						Position = currPos,
						PlayerName = _botsInfo[currBot].Name,
						ScoreValue = _botsInfo[currBot].Amount
					}
				);
				currBot++;
			}
		}
	}

	public void GenerateBotsList(int numToGenerate = 10)
	{
		lastScore = 0;
		_botsInfo = new List<BotInfo>();
		List<string> firstNames = new List<string>(new string[]{"The",
		                                                        "TheCasino",
		                                                        "Winning",
		                                                        "Dynomite",
		                                                        "Lucky",
		                                                        "Best",
		                                                        "Golden",
																"Silver",
																"TheAlpha",
																"Honest",
																"TheAlpha",
																"Plucky",
																"Funky",
																"Honest",
																"Money",
																"Wild"
		});
		List<string> secondNames = new List<string>(new string[]{"Alice",
		                                                         "King",
		                                                         "Fan",
		                                                         "Glasses",
		                                                         "Prince",
		                                                         "Ace",
		                                                         "Camel",
																 "Slots",
																 "Corgi",
																 "Cat",
																 "Baron",
																 "Cowboy",
																 "Cowgirl"
		});
		// Each name is a random first word plus a random second word; every bot starts with Amount
		// 0.
		for(var i = 0; i < numToGenerate; i++)
		{
			// Create Title
			int randFirstNameIndex = UnityEngine.Random.Range(0, firstNames.Count);
			string firstNameChosen = firstNames[randFirstNameIndex];

			// CreateLastName
			int randSecondNameIndex = UnityEngine.Random.Range(0, secondNames.Count);
			string secondNameChosen = secondNames[randSecondNameIndex];
			
			string finalName = firstNameChosen + secondNameChosen;
			// Add a random number
			if(UnityEngine.Random.Range(0, 100) > 5)
			{
				finalName += UnityEngine.Random.Range(0, 999);
			}
			//Only remove if one is going to be used once.
			if(numToGenerate <= 10)
			{
				if(UnityEngine.Random.Range(0, 100) > 50)
				{
					firstNames.RemoveAt(randFirstNameIndex);
				}
				else
				{
					secondNames.RemoveAt(randSecondNameIndex);
				}
			}
			BotInfo botInfo = new BotInfo()
			{
				Name = finalName,
				Amount = 0
			};

			_botsInfo.Add(botInfo);
		}
	}

	public void UpdateBots(int maxValue)
	{
		// Unity's integer Range excludes its maximum, so a bot at 100 with a ceiling of 500 gets
		// 100 to 499 and never drops below its current amount.
		for(int i = 0; i < _botsInfo.Count; i++)
		{
			_botsInfo[i].Amount = UnityEngine.Random.Range(_botsInfo[i].Amount, maxValue);
		}
		
		// Subtracting val1 from val2 sorts by descending Amount; amounts 50, 300 and 120 become
		// 300, 120, 50.
		_botsInfo.Sort(delegate(BotInfo val1, BotInfo val2)
		               {
			return val2.Amount - val1.Amount;
		});
	}

	public void CreateRewardRows(TournamentReward[] tournRewards)
	{
		// One row per reward, rebuilt from scratch each time a tournament starts.
		int numRowsInRewardRows = tournRewards.Length;		
		DestoryRewardRows();
		_rewardRows = new MiniGameRewardRowView[numRowsInRewardRows];
		// Create Prizes
		for(int rewardIdx = 0; rewardIdx<numRowsInRewardRows;rewardIdx++)
		{
			var rowViewTopGO = GameObject.Instantiate(View.RewardsRowPF) as GameObject;
			var rowViewTop = rowViewTopGO.GetComponent<MiniGameRewardRowView>();
			_rewardRows[rewardIdx] = rowViewTop;
			rowViewTopGO.transform.SetParent(View.RewardsRowContainer.transform);
			rowViewTopGO.transform.localScale = Vector3.one;
			rowViewTop.LeftText.text = (rewardIdx + 1).AsListString() + ": ";

			// Reward ids without a sprite path fall back to the "coins" sprite.
			string path = CoreSlotsSettings.RewardSpritePaths.ContainsKey(tournRewards[rewardIdx].ItemID) ? 
				CoreSlotsSettings.RewardSpritePaths[tournRewards[rewardIdx].ItemID]
					:  
					CoreSlotsSettings.RewardSpritePaths["coins"];

			// rowViewTop is declared inside the loop, so each asynchronous load sets the sprite on
			// its own row.
			GameResources.FindAsset("Rewards", path, 
			                                delegate(Sprite val)
			                                {
				rowViewTop.CenterImage.sprite = val;
			});
			rowViewTop.RightText.text = "x " + tournRewards[rewardIdx].Amount;


		}

		// Same fade-in as the leaderboard, applied to the rewards root.
		CanvasGroup canvasGroup = View.RewardsRoot.GetOrAddComponent<CanvasGroup>();
		canvasGroup.alpha = 0f;
		StartCoroutine(ActivateRewardRowsVisuals());
	}
	
	public IEnumerator ActivateRewardRowsVisuals()
	{
		yield return new WaitForSeconds(0.3f);
		CanvasGroup canvasGroup = View.RewardsRoot.GetOrAddComponent<CanvasGroup>();
		while(canvasGroup.alpha != 1)
		{
			canvasGroup.alpha += 0.05f;
			View.RewardsScrollRect.verticalNormalizedPosition = 1;
			yield return null;
		}
	}

	public void DestoryRewardRows()
	{
		// The null check in the loop condition makes this a no-op apart from hiding the root when
		// there are no rows.
		for(int rewardIdx=0;_rewardRows != null && rewardIdx<_rewardRows.Length;rewardIdx++)
		{
			GameObject.Destroy(_rewardRows[rewardIdx].gameObject);
			_rewardRows[rewardIdx] = null;
		}
		
		_rewardRows = null;
		View.RewardsRoot.SetActive(false);
	}
}
