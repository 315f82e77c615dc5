/*
 * Drives a small tournament panel: on registration it hides the panel behind a fetching mask and
 * requests one top leaderboard for each player tag that starts with the geo prefix. Every reply is
 * counted so the mask lifts once all have answered, but only the geo_Global_Score board is rebuilt
 * with its top entries. If the current player is not in that top list, it sets ScoresFetched to
 * fetching in user data, runs the GetTournamentStats cloud script, and polls that key once a
 * second through a coroutine until it reads fetched. It then requests the boards around the player
 * and fills a separate user-rank row. _alreadyFetching keeps this second path from starting again
 * until all the around-user replies have been counted.
 */
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class TournamentMiniMediator : Mediator
{
	[Inject]
	public TournamentMiniView View { get; set; }

	[Inject]
	public AccountService AccountService { get; set; }

	[Inject]
	public HideWindowSignal HideWindowSignal { get; set; }

	[Inject]
	public ShowWindowSignal ShowWindowSignal { get; set; }

	[Inject]
	public PlayFabDataStore PlayFabDataStore { get; set; }

	[Inject]
	public GetLeaderboardCompleteSignal GetLeaderboardCompleteSignal { get; set; }
	
	/// <summary>
	/// Counters for the top-leaderboard round started in GetLeaderboard; each success or error
	/// callback adds one to the fetched count, and the hidden containers reappear when the two
	/// match.
	/// </summary>
	private int _leaderboardsToFecth;
	private int _leaderboardsFetched;
	/// <summary>
	/// Counters for the around-user round started in OnGetUserScoreComplete; only the success
	/// handler increments _ranksFetched.
	/// </summary>
	private int _ranksToFecth;
	private int _ranksFetched;
	/// <summary>
	/// Set once the player is found missing from the global top list and a score fetch begins;
	/// cleared when every around-user reply has arrived, so repeated leaderboard results don't
	/// restart the cloud script and polling meanwhile.
	/// </summary>
	private bool _alreadyFetching;

	/// <summary>
	/// Handle of the running WaitForFetchDelay poll, kept so OnRegister and OnRemove can stop it;
	/// the coroutine nulls it when its wait ends and sets it again if it reschedules itself.
	/// </summary>
	private Coroutine _waitForFetch;
	
	public override void OnRegister()
	{
		base.OnRegister();
		
		// Stops any poll left over from an earlier registration before listeners are added and a
		// fresh round begins.
		if (_waitForFetch != null)
		{
			StopCoroutine(_waitForFetch);
			_waitForFetch = null;
		}
		
		View.BuyTicketButton.onClick.AddListener(BuyTicketButtonOnClick);
		GetLeaderboardCompleteSignal.AddListener(OnGetLeaderboardComplete);
		
		GetLeaderboard();
	}

	public override void OnRemove()
	{
		base.OnRemove();

		// Stopping the poll keeps it from sending more GetUserData requests after removal;
		// callbacks already in flight check View for null instead.
		if (_waitForFetch != null)
		{
			StopCoroutine(_waitForFetch);
			_waitForFetch = null;
		}
		
		View.BuyTicketButton.onClick.RemoveListener(BuyTicketButtonOnClick);
		GetLeaderboardCompleteSignal.RemoveListener(OnGetLeaderboardComplete);
	}

	
	/// <summary>
	/// Resets the round counters, hides the button, prize and leaderboard containers behind the
	/// mask, and destroys every previously built panel with its rank rows. It then sends one top-N
	/// request per matching tag. With no matching tag, nothing is requested and the mask stays up.
	/// </summary>
	private void GetLeaderboard()
	{
		_leaderboardsToFecth = 0;
		_leaderboardsFetched = 0;

		View.FetchingMask.SetActive(true);
		View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(false);
		View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(false);
		View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(false);
		View.PrizeValueText.text = PlayFabDataStore.TitleData["TournamentPrize"];
		

		LeaderboardPanelElement[] leaderboardPanelElements = View.LeaderboardPanelRoot.GetComponentsInChildren<LeaderboardPanelElement>();
		for (int i = 0, elementsCount = leaderboardPanelElements.Length; i < elementsCount; i++)
		{
			LeaderboardRankElement[] leaderboardRankElement = leaderboardPanelElements[i].GetComponentsInChildren<LeaderboardRankElement>();
			for (int j = 0, rankCount = leaderboardRankElement.Length; j < rankCount; j++)
			{
				Destroy(leaderboardRankElement[j].gameObject);
			}
			Destroy(leaderboardPanelElements[i].gameObject);
		}
		
		for (int i = 0, tagCount = PlayFabDataStore.PlayerTags.Count; i < tagCount; i++)
		{
			string tag = PlayFabDataStore.PlayerTags[i];
			// Example: the tag title.53B0.geo_Global loses its prefix to become geo_Global, then
			// gains the suffix to form the statistic name geo_Global_Score.
			if (tag.StartsWith("title.53B0.geo_"))
			{
				tag = tag.Remove(0, "title.53B0.".Length);
				tag += "_Score";

				// Counted once per request, so each reply, success or failure, fills one slot in
				// the completion test.
				_leaderboardsToFecth++;
				GetLeaderboardRequest getLeaderboardRequest = new GetLeaderboardRequest()
				{
					StartPosition = 0,
					StatisticName = tag,
					MaxResultsCount = View.MaxLeaders
				};
				
				PlayFabClientAPI.GetLeaderboard(getLeaderboardRequest,
					(GetLeaderboardResult a_result) =>
					{
						// Passes clear as false, because the panels were already destroyed above.
						OnGetLeaderboardComplete(a_result, false);
					},
					(PlayFabError error) =>
					{
						PlayFabErrorHandler.HandlePlayFabError(error);
						// The view may be gone by the time the error arrives; in that case nothing
						// is counted.
						if (View == null) return;
						_leaderboardsFetched++;
						if (_leaderboardsFetched == _leaderboardsToFecth)
						{
							View.FetchingMask.SetActive(false);
							View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(true);
							View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(true);
							View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(true);
						}
					});
			
			}
		}
	}

	/// <summary>
	/// Handles one top-N result, either from the direct request or from
	/// GetLeaderboardCompleteSignal. The statistic name is recovered from the request carried on
	/// the result. Every call counts toward _leaderboardsFetched, but only geo_Global_Score builds
	/// a panel; other boards only check whether the round is done.
	/// </summary>
	private void OnGetLeaderboardComplete(GetLeaderboardResult a_result, bool clear)
	{
		if (View == null) return;

		string leaderboardId = ((GetLeaderboardRequest) a_result.Request).StatisticName;
		var originalId = leaderboardId;
		// Example: geo_Global_Score minus geo_ is Global_Score, and cutting at the first
		// underscore (index 6) leaves Global as the panel title. A name with no further underscore
		// gives IndexOf -1, and Substring then throws.
		leaderboardId = leaderboardId.Remove(0, "geo_".Length);
		var firstUnderscoreIndex = leaderboardId.IndexOf("_");
		leaderboardId = leaderboardId.Substring(0, firstUnderscoreIndex);
		
		_leaderboardsFetched++;
		if (originalId != "geo_Global_Score")
		{
			if (_leaderboardsFetched == _leaderboardsToFecth)
			{
				View.FetchingMask.SetActive(false);
				View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(true);
				View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(true);
				View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(true);
			}
			return;
		}

		// When clear is true, the prize text is refreshed and the existing panels and their rank
		// rows are destroyed before the new panel is built.
		if (clear)
		{
			View.PrizeValueText.text = PlayFabDataStore.TitleData["TournamentPrize"];
			
			LeaderboardPanelElement[] leaderboardPanelElements = View.LeaderboardPanelRoot.GetComponentsInChildren<LeaderboardPanelElement>();
			for (int i = leaderboardPanelElements.Length - 1; i >= 0; i--)
			{
				LeaderboardRankElement[] leaderboardRankElement = leaderboardPanelElements[i].GetComponentsInChildren<LeaderboardRankElement>();
				for (int j = leaderboardRankElement.Length - 1; j >= 0;  j--)
				{
					Destroy(leaderboardRankElement[j].gameObject);
				}
				Destroy(leaderboardPanelElements[i].gameObject);

			}			
		}
		
		PlayerLeaderboardEntry playerEntry = null;
		// One panel is built per global result; its LeaderboardId holds the full statistic name,
		// so OnGetLeaderboardAroundCurrentUser can find it later.
		GameObject element = Instantiate(View.LeaderboardPanelElement, Vector3.zero, Quaternion.identity) as GameObject;
		element.transform.SetParent(View.LeaderboardPanelRoot, false);
		element.transform.localScale = Vector3.one;
		LeaderboardPanelElement requirementPanelElement = element.GetComponent<LeaderboardPanelElement>();
		requirementPanelElement.LeaderboardId = originalId;
		requirementPanelElement.LeaderboardTitle.text = leaderboardId;

		bool userIsInRankList = false;
		// The user-rank row starts hidden and is shown only by the around-user handler.
		requirementPanelElement.UserRankRoot.gameObject.SetActive(false);
		
		for (int i = 0, count = a_result.Leaderboard.Count; i < count; i++)
		{
			playerEntry = a_result.Leaderboard[i];

			GameObject rankElementGameObject = Instantiate(View.LeaderboardRankElement, Vector3.zero, Quaternion.identity) as GameObject;
			rankElementGameObject.transform.SetParent(requirementPanelElement.LeaderboardRankRoot, false);
			rankElementGameObject.transform.localScale = Vector3.one;
			
			LeaderboardRankElement rankElement = rankElementGameObject.GetComponent<LeaderboardRankElement>();
			rankElement.UserName.text = playerEntry.DisplayName;
			// Positions are zero-based, so position 0 displays as 1.
			rankElement.UserRank.text = (playerEntry.Position + 1).ToString();
			rankElement.UserScore.text = playerEntry.StatValue.ToString();

			// A match on the current player's id both highlights the row and marks that no
			// around-user lookup is needed.
			if (playerEntry.PlayFabId == PlayFabDataStore.PlayFabId)
			{
				userIsInRankList = true;
				rankElement.UserName.color = View.UserLeaderboardColor;
				rankElement.UserRank.color = View.UserLeaderboardColor;
				rankElement.UserScore.color = View.UserLeaderboardColor;

			}
			else
			{
				rankElement.UserName.color = View.NormalLeaderboardColor;
				rankElement.UserRank.color = View.NormalLeaderboardColor;
				rankElement.UserScore.color = View.NormalLeaderboardColor;
			}
		}
		
		// The UI reappears only when every board started in GetLeaderboard has answered. A failed
		// request is counted in its error callback, so the mask still lifts.
		if (_leaderboardsFetched == _leaderboardsToFecth)
		{
			View.FetchingMask.SetActive(false);
			View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(true);
			View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(true);
			View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(true);
		}
		
		// Past these checks, the player is outside the global top list and no score fetch is
		// running.
		if (userIsInRankList) return;
		if(_alreadyFetching) return;
		
		_alreadyFetching = true;
		
		//execute cloud so Insert user into leaderboards around user
		if (PlayFabDataStore.UserData.ContainsKey("ScoresFetched") && PlayFabDataStore.UserData["ScoresFetched"].Value == "fetching")
		{
			// If the cached user data already says fetching, the flag write is skipped: the cloud
			// script runs directly and polling starts.
			var request = new ExecuteCloudScriptRequest()
			{
				FunctionName = "GetTournamentStats",
				GeneratePlayStreamEvent = true
			};
			PlayFabClientAPI.ExecuteCloudScript(request , (ExecuteCloudScriptResult cloudScriptResult) =>
			{
				Debug.Log("executed cloudscript to GetTournamentStats");
			},PlayFabErrorHandler.HandlePlayFabError);
			
			_waitForFetch = StartCoroutine(WaitForFetchDelay(1.0f));
			return;
		}
		// Otherwise the flag is written first, and the script and poll start only after the write
		// succeeds. A poll that finds the key missing stops, so the key has to exist first. If the
		// write fails, nothing further runs and _alreadyFetching stays set.
		var data = new Dictionary<string, string>();
		data.Add("ScoresFetched", "fetching");

		var updateUserDataRequest = new UpdateUserDataRequest
		{
			Data = data
		};

		PlayFabClientAPI.UpdateUserData(updateUserDataRequest, 
			(UpdateUserDataResult result) =>
			{
				if (View == null) return;
				ExecuteCloudScriptRequest cloudScriptRequest = new ExecuteCloudScriptRequest()
				{
					FunctionName = "GetTournamentStats"
				};
				PlayFabClientAPI.ExecuteCloudScript(cloudScriptRequest , (ExecuteCloudScriptResult cloudScriptResult) =>
				{
					Debug.Log("executed cloudscript to GetTournamentStats");
				},PlayFabErrorHandler.HandlePlayFabError);
				_waitForFetch = StartCoroutine(WaitForFetchDelay(1.0f));
				
			}, 
			(PlayFabError error) =>
			{
				Debug.Log("Error executing UpdateUserDataRequest");
				PlayFabErrorHandler.HandlePlayFabError(error);
			});
		
	}

	/// <summary>
	/// Waits a_time seconds of accumulated frame time, then reads ScoresFetched from the server and
	/// copies it into the cached UserData. If the value is fetched, it moves on to the around-user
	/// requests; otherwise it schedules another one-second wait. A missing key or a request error
	/// ends the polling.
	/// </summary>
	private IEnumerator WaitForFetchDelay(float a_time)
	{
		var timePassed = 0f;
		while (timePassed < a_time)
		{
			yield return null;
			timePassed += Time.deltaTime;
		}
		// Cleared before the request so that a rescheduled poll can store its own handle.
		_waitForFetch = null;
		List<string> dataKeys = new List<string>();
		dataKeys.Add("ScoresFetched");
		
		GetUserDataRequest getUserDataRequest = new GetUserDataRequest()
		{
			Keys = dataKeys,
			PlayFabId = PlayFabDataStore.PlayFabId
		};
		PlayFabClientAPI.GetUserData(
			getUserDataRequest,
			(GetUserDataResult result) =>
			{
				if (View == null) return;
				if (result.Data.ContainsKey("ScoresFetched"))
				{
					if (!PlayFabDataStore.UserData.ContainsKey("ScoresFetched"))
					{
						PlayFabDataStore.UserData.Add("ScoresFetched", result.Data["ScoresFetched"]);
					}
					else
					{
						PlayFabDataStore.UserData["ScoresFetched"] = result.Data["ScoresFetched"];
					}
					if (result.Data["ScoresFetched"].Value == "fetched")
					{
						OnGetUserScoreComplete();
					}
					else
					{
						_waitForFetch = StartCoroutine(WaitForFetchDelay(1.0f));
					}
				}
			},
			(PlayFabError error) =>
			{
				Debug.Log("Error executing UpdateUserDataRequest");
				PlayFabErrorHandler.HandlePlayFabError(error);
			}
			);
	}

	/// <summary>
	/// Repeats the tag-to-statistic mapping from GetLeaderboard and asks for the three entries
	/// around the current player on each board. Failures go only to the error handler and are not
	/// counted.
	/// </summary>
	private void OnGetUserScoreComplete()
	{
		_ranksFetched = 0;
		_ranksToFecth = 0;
		//get leaderboard with geo around user
		for (int i = 0, tagCount = PlayFabDataStore.PlayerTags.Count; i < tagCount; i++)
		{
			string tag = PlayFabDataStore.PlayerTags[i];
			if (tag.StartsWith("title.53B0.geo_"))
			{
				tag = tag.Remove(0, "title.53B0.".Length);
				tag += "_Score";

				_ranksToFecth ++;
				
				GetLeaderboardAroundCurrentUserRequest getLeaderboardAroundCurrentUserRequest = new GetLeaderboardAroundCurrentUserRequest
				{
					MaxResultsCount = 3,
					StatisticName = tag
				};
				
				PlayFabClientAPI.GetLeaderboardAroundCurrentUser(getLeaderboardAroundCurrentUserRequest, 
					OnGetLeaderboardAroundCurrentUser,
					PlayFabErrorHandler.HandlePlayFabError);


			}
		}
	}

	/// <summary>
	/// Counts the reply. For geo_Global_Score it finds the panel whose LeaderboardId matches and
	/// replaces that panel's user-rank row. The row is filled and shown only when the player is
	/// beyond the rows already listed. For any other board, the method returns at the first child
	/// of the panel root.
	/// </summary>
	private void OnGetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserResult result)
	{
		if (View == null) return;
		_ranksFetched++;
		string leaderboardId = ((GetLeaderboardAroundCurrentUserRequest) result.Request).StatisticName;

		foreach (Transform child in View.LeaderboardPanelRoot)
		{
			if (leaderboardId != "geo_Global_Score")
			{
				return;
			}
			
			LeaderboardPanelElement requirementPanelElement = child.gameObject.GetComponent<LeaderboardPanelElement>();
			if (requirementPanelElement.LeaderboardId == leaderboardId)
			{
				foreach (Transform userRankChild in requirementPanelElement.UserRankRoot)
				{
					Destroy(userRankChild.gameObject);
				}
				GameObject rankElementGameObject = Instantiate(View.LeaderboardRankElement, Vector3.zero, Quaternion.identity) as GameObject;
				rankElementGameObject.transform.SetParent(requirementPanelElement.UserRankRoot, false);
				rankElementGameObject.transform.localScale = Vector3.one;
				LeaderboardRankElement rankElement = rankElementGameObject.GetComponent<LeaderboardRankElement>();
			
				for (int j = 0, count = result.Leaderboard.Count; j < count; j++)
				{
					if (result.Leaderboard[j].PlayFabId == PlayFabDataStore.PlayFabId)
					{
						// Example: with MaxLeaders 10, position 9 is already in the top list, so
						// the row stays hidden; position 12 is shown as rank 13.
						if (result.Leaderboard[j].Position >= View.MaxLeaders)
						{
							rankElement.UserName.text = result.Leaderboard[j].DisplayName;
							rankElement.UserRank.text = (result.Leaderboard[j].Position + 1).ToString();
							rankElement.UserScore.text = (result.Leaderboard[j].StatValue).ToString();

							rankElement.UserName.color = View.UserLeaderboardColor;
							rankElement.UserRank.color = View.UserLeaderboardColor;
							rankElement.UserScore.color = View.UserLeaderboardColor;

							requirementPanelElement.UserRankRoot.gameObject.SetActive(true);

						}
						break;
					}
				}
			}
		}
		// Once every around-user reply is counted, a later leaderboard result may start a new
		// score fetch.
		if (_ranksFetched == _ranksToFecth)
		{
			_alreadyFetching = false;

		}
	}
	
	private void BuyTicketButtonOnClick()
	{
		// Opens the tournament pop-up by window name; no purchase happens in this handler.
		ShowWindowSignal.Dispatch("TournamentPopUpWindow");
	}
	
	/// <summary>
	/// Refreshes the player's virtual currency after a purchase result, passing null to the account
	/// service.
	/// </summary>
	private void OnBuyTicketComplete(PurchaseItemResult result)
	{
		AccountService.GetUserVirtualCurrency(null);
	}
}
