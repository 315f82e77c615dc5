/*
 * Drives the tournament window. On registration it hides its panels behind a fetching mask, clears
 * the old board and requests one leaderboard for each player tag that starts with the geo prefix.
 * The panels are shown again once every request has either succeeded or failed. Only the global
 * score board is drawn, with the local player highlighted; if the player is not among its entries,
 * the ScoresFetched user-data flag is set to "fetching", a cloud script is run, and a coroutine
 * polls that flag about once a second until it reads "fetched" before asking for the player's own
 * rank. The buy button purchases a tournament entry with virtual currency and then refreshes the
 * balance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using PlayFab.ClientModels;
using PlayFab;
using DG.Tweening;

public class TournamentMediator : Mediator
{
	[Inject]
	public TournamentView View { get; set; }

	[Inject]
	public AccountService AccountService { get; set; }

	[Inject]
	public HideWindowSignal HideWindowSignal { get; set; }

	[Inject]
	public PlayFabDataStore PlayFabDataStore { get; set; }

	/// <summary>
	/// Count of leaderboard requests sent by GetLeaderboard and count of answers (success or
	/// error); the panels are revealed when they become equal.
	/// </summary>
	private int _leaderboardsToFecth;
	private int _leaderboardsFetched;

	/// <summary>
	/// Same pairing for the around-player rank requests sent by OnGetUserScoreComplete.
	/// </summary>
	private int _ranksToFecth;
	private int _ranksFetched;

	/// <summary>
	/// Set once a rank lookup starts so that a second board result cannot start a second polling
	/// chain; cleared only when every rank request has answered.
	/// </summary>
	private bool _alreadyFetching;

	/// <summary>
	/// Handle of the running poll coroutine, kept so registration and removal can stop it.
	/// </summary>
	private Coroutine _waitForFetch;

	public override void OnRegister()
	{
		base.OnRegister();

		// A poll left running from an earlier registration is stopped before a new fetch starts.
		if (_waitForFetch != null)
		{
			StopCoroutine(_waitForFetch);
			_waitForFetch = null;
		}

		View.BuyTicketButton.onClick.AddListener(BuyTicketButtonOnClick);

		GetLeaderboard();
	}

	public override void OnRemove()
	{
		base.OnRemove();

		// Stops polling so no further requests are started after removal.
		if (_waitForFetch != null)
		{
			StopCoroutine(_waitForFetch);
			_waitForFetch = null;
		}

		View.BuyTicketButton.onClick.RemoveListener(BuyTicketButtonOnClick);
	}

	private void GetLeaderboard()
	{
		// Counters restart at zero on each fetch. If no tag matches the geo prefix, no request is
		// sent and the mask stays shown.
		_leaderboardsToFecth = 0;
		_leaderboardsFetched = 0;

		View.FetchingMask.SetActive(true);

		// The parents of the button, prize text and board root are hidden until all leaderboard
		// answers arrive.
		View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(false);
		View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(false);
		View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(false);

		View.PrizeValueText.text = PlayFabDataStore.TitleData["TournamentPrize"];

		// clear board
		LeaderboardPanelElement[] leaderboardElements = View.LeaderboardPanelRoot.GetComponentsInChildren<LeaderboardPanelElement>();
		// Rank rows are destroyed first, then their panel, so nothing from an earlier fetch
		// remains on the board.
		for (int i = leaderboardElements.Length - 1; i >= 0; i--)
		{
			LeaderboardRankElement[] leaderboardRankElements = leaderboardElements[i].GetComponentsInChildren<LeaderboardRankElement>();
			for (int j = leaderboardRankElements.Length - 1; j >= 0; j--)
			{
				Destroy(leaderboardRankElements[j].gameObject);
			}
			Destroy(leaderboardElements[i].gameObject);
		}

		// get region leaderboard
		for (int i = 0, count = PlayFabDataStore.PlayerTags.Count; i < count; i++)
		{
			string tag = PlayFabDataStore.PlayerTags[i];

			if (tag.StartsWith("title.YOUR_TITLE_ID.geo_"))
			{
				// Example: "title.YOUR_TITLE_ID.geo_Global" loses its prefix and becomes the
				// statistic name "geo_Global_Score".
				tag = tag.Remove(0, "title.YOUR_TITLE_ID.".Length);
				tag += "_Score";

				_leaderboardsToFecth++;

				GetLeaderboardRequest request = new GetLeaderboardRequest
				{
					StartPosition = 0,
					StatisticName = tag,
					MaxResultsCount = View.MaxLeaders
				};

				// A failed request still counts as fetched, so the panels reappear even when some
				// boards fail.
				PlayFabClientAPI.GetLeaderboard(request, OnGetLeaderboardComplete, (PlayFabError error) =>
				{
					PlayFabErrorHandler.HandlePlayFabError(error);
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

	private void OnGetLeaderboardComplete(GetLeaderboardResult a_result)
	{
		if (View == null)
		{
			return;
		}

		// Continuing the example, "geo_Global_Score" loses "geo_" to give "Global_Score", and the
		// text before the first underscore, "Global", becomes the panel title.
		string regionTag = a_result.Request.StatisticName;
		string leaderboardId = regionTag;
		regionTag = regionTag.Remove(0, "geo_".Length);
		int index = regionTag.IndexOf("_");
		regionTag = regionTag.Substring(0, index);

		_leaderboardsFetched++;

		// Boards other than the global one are not drawn; they only count toward completion.
		if (leaderboardId != "geo_Global_Score")
		{
			if (_leaderboardsFetched == _leaderboardsToFecth)
			{
				if (_leaderboardsToFecth > 0)
				{
					View.FetchingMask.SetActive(false);

					View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(true);
					View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(true);
					View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(true);
				}
			}
			return;
		}

		PlayerLeaderboardEntry playerLeadEntry = null;

		// first init the leaderboard panel
		GameObject leaderBoardPanelElementInstance = Instantiate(View.LeaderboardPanelElement, Vector3.zero, Quaternion.identity) as GameObject;
		leaderBoardPanelElementInstance.transform.SetParent(View.LeaderboardPanelRoot, false);
		leaderBoardPanelElementInstance.transform.localScale = Vector3.one;

		LeaderboardPanelElement leaderBoardPanelElement = leaderBoardPanelElementInstance.GetComponent<LeaderboardPanelElement>();
		leaderBoardPanelElement.LeaderboardId = leaderboardId;
		leaderBoardPanelElement.LeaderboardTitle.text = regionTag;

		bool foundUser = false;
		// The user-rank row stays hidden unless a later rank lookup finds the player outside the
		// top entries.
		leaderBoardPanelElement.UserRankRoot.gameObject.SetActive(false);

		for (int i = 0, count = a_result.Leaderboard.Count; i < count; i++)
		{
			playerLeadEntry = a_result.Leaderboard[i];

			GameObject leaderBoardRankElementInstance = Instantiate(View.LeaderboardRankElement, Vector3.zero, Quaternion.identity) as GameObject;
			leaderBoardRankElementInstance.transform.SetParent(leaderBoardPanelElement.LeaderboardRankRoot, false);
			leaderBoardRankElementInstance.transform.localScale = Vector3.one;

			LeaderboardRankElement leaderboardRankElement = leaderBoardRankElementInstance.GetComponent<LeaderboardRankElement>();

			leaderboardRankElement.UserName.text = playerLeadEntry.DisplayName;
			// Positions are zero-based, so position 0 is shown as rank 1.
			leaderboardRankElement.UserRank.text = (playerLeadEntry.Position + 1).ToString();
			leaderboardRankElement.UserScore.text = playerLeadEntry.StatValue.ToString();

			// The player's own row is highlighted, and finding it here means no separate rank
			// lookup is needed.
			if (playerLeadEntry.PlayFabId == PlayFabDataStore.PlayFabId)
			{
				foundUser = true;
				leaderboardRankElement.UserName.color = View.UserLeaderboardColor;
				leaderboardRankElement.UserRank.color = View.UserLeaderboardColor;
				leaderboardRankElement.UserScore.color = View.UserLeaderboardColor;
			}
			else
			{
				leaderboardRankElement.UserName.color = View.NormalLeaderboardColor;
				leaderboardRankElement.UserRank.color = View.NormalLeaderboardColor;
				leaderboardRankElement.UserScore.color = View.NormalLeaderboardColor;
			}
		}

		if (_leaderboardsFetched == _leaderboardsToFecth)
		{
			View.FetchingMask.SetActive(false);

			View.BuyTicketButton.gameObject.transform.parent.gameObject.SetActive(true);
			View.PrizeValueText.gameObject.transform.parent.gameObject.SetActive(true);
			View.LeaderboardPanelRoot.gameObject.transform.parent.gameObject.SetActive(true);
		}

		// already found user, don't need to fetch rank
		if (foundUser)
		{
			return;
		}

		if (_alreadyFetching)
		{
			return;
		}

		_alreadyFetching = true;

		// if already requesting to fetch, fetch after 1 second
		if (PlayFabDataStore.UserData.ContainsKey("ScoresFetched") && PlayFabDataStore.UserData["ScoresFetched"].Value == "fetching")
		{
			// Temporary way of calling cloudscript to ensure server data.
			var request = new ExecuteCloudScriptRequest
			{
				FunctionName = "GetTournamentStats",
				GeneratePlayStreamEvent = true,
			};
			PlayFabClientAPI.ExecuteCloudScript(request, (cloudScriptResult) =>
			{
				Debug.Log("executed cloudscript to GetTournamentStats");
			}, PlayFabErrorHandler.HandlePlayFabError);

			// wait one second then get user score
			_waitForFetch = StartCoroutine(WaitForFetchDelay(1f));
		}
		else
		{
			Dictionary<string, string> userData = new Dictionary<string, string>();
			userData.Add("ScoresFetched", "fetching");

			UpdateUserDataRequest updateUserDataRequest = new UpdateUserDataRequest
			{
				Data = userData,
			};
			PlayFabClientAPI.UpdateUserData(updateUserDataRequest,
			(result) =>
			{
				// The write can complete after View has become null; in that case neither the
				// script nor the poll is started.
				if (View == null)
				{
					return;
				}

				// Temporary way of calling cloudscript to ensure server data.
				var request = new ExecuteCloudScriptRequest
				{
					FunctionName = "GetTournamentStats",
				};
				PlayFabClientAPI.ExecuteCloudScript(request, (cloudScriptResult) =>
				{
					Debug.Log("executed cloudscript to GetTournamentStats");
				}, PlayFabErrorHandler.HandlePlayFabError);

				// wait one second then check if the scores are fetched
				_waitForFetch = StartCoroutine(WaitForFetchDelay(1f));
			},
			(error) =>
			{
				Debug.Log("Error executing UpdateUserDataRequest");
				PlayFabErrorHandler.HandlePlayFabError(error);
			});
		}
	}

	private IEnumerator WaitForFetchDelay(float a_time)
	{
		float timePassed = 0f;
		// Time.deltaTime is summed over frames until at least a_time seconds have passed.
		while (timePassed < a_time)
		{
			yield return null;
			timePassed += Time.deltaTime;
		}

		// The handle is cleared before any new poll is started, so it always refers to the current
		// coroutine.
		_waitForFetch = null;

		// after delay to ensure data is in the backend
		List<string> dataKeys = new List<string>();
		dataKeys.Add("ScoresFetched");

		GetUserDataRequest getUserDataRequest = new GetUserDataRequest
		{
			Keys = dataKeys,
			PlayFabId = PlayFabDataStore.PlayFabId
		};
		PlayFabClientAPI.GetUserData(getUserDataRequest,
		(result) =>
		{
			if (View == null)
			{
				return;
			}

			// The local store is kept in step with the server value. If the key is absent from the
			// response, no further poll is started.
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

				// Only the value "fetched" ends polling; any other value schedules another
				// one-second wait.
				if (result.Data["ScoresFetched"].Value == "fetched")
				{
					OnGetUserScoreComplete();
				}
				else
				{
					_waitForFetch = StartCoroutine(WaitForFetchDelay(1f));
				}
			}
		},
		(error) =>
		{
			Debug.Log("Error executing UpdateUserDataRequest");
			PlayFabErrorHandler.HandlePlayFabError(error);
		});
	}

	// if not in leaderboard cut off, then ask for user rank

	private void OnGetUserScoreComplete()
	{
		_ranksFetched = 0;
		_ranksToFecth = 0;

		// One around-player request is sent for each geo tag, with the statistic name built the
		// same way as in GetLeaderboard.
		for (int i = 0, count = PlayFabDataStore.PlayerTags.Count; i < count; i++)
		{
			string tag = PlayFabDataStore.PlayerTags[i];

			if (tag.StartsWith("title.YOUR_TITLE_ID.geo_"))
			{
				tag = tag.Remove(0, "title.YOUR_TITLE_ID.".Length);
				tag += "_Score";

				_ranksToFecth++;

				GetLeaderboardAroundCurrentUserRequest request = new GetLeaderboardAroundCurrentUserRequest
				{
					MaxResultsCount = 3,
					StatisticName = tag
				};

				PlayFabClientAPI.GetLeaderboardAroundCurrentUser(request, OnGetLeaderboardAroundCurrentUser, (PlayFabError error) =>
				{
					PlayFabErrorHandler.HandlePlayFabError(error);
					_ranksFetched++;
					// Errors count toward completion so that _alreadyFetching is still cleared.
					if (_ranksFetched == _ranksToFecth)
					{
						_alreadyFetching = false;
					}
				});
			}
		}
	}

	private void OnGetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserResult result)
	{
		if (View == null)
		{
			return;
		}

		_ranksFetched++;

		string statTitle = result.Request.StatisticName;

		// FOR THE STAT THEN SHOVE RANK IN THERE.
		foreach (Transform child in View.LeaderboardPanelRoot)
		{
			// if this isn't the expected leaderboard time out.
			if (statTitle != "geo_Global_Score")
			{
				break;
			}

			LeaderboardPanelElement leaderBoardPanelElement = child.gameObject.GetComponent<LeaderboardPanelElement>();

			if (leaderBoardPanelElement.LeaderboardId == statTitle)
			{
				// Any earlier user-rank row is removed before a new one is added.
				foreach (Transform rankElement in leaderBoardPanelElement.UserRankRoot)
				{
					Destroy(rankElement.gameObject);
				}

				// this is the one, shove into the user rank.
				GameObject leaderBoardRankElementInstance = Instantiate(View.LeaderboardRankElement, Vector3.zero, Quaternion.identity) as GameObject;
				leaderBoardRankElementInstance.transform.SetParent(leaderBoardPanelElement.UserRankRoot, false);
				leaderBoardRankElementInstance.transform.localScale = Vector3.one;

				LeaderboardRankElement leaderboardRankElement = leaderBoardRankElementInstance.GetComponent<LeaderboardRankElement>();

				for (int i = 0, count = result.Leaderboard.Count; i < count; i++)
				{
					if (result.Leaderboard[i].PlayFabId == PlayFabDataStore.PlayFabId)
					{
						// must be outside of max, else it's inside the top leaders already
						if (result.Leaderboard[i].Position >= View.MaxLeaders
							&& result.Leaderboard[i].StatValue > 0)
						{
							// we found him!
							leaderboardRankElement.UserName.text = result.Leaderboard[i].DisplayName;
							leaderboardRankElement.UserRank.text = (result.Leaderboard[i].Position + 1).ToString();
							leaderboardRankElement.UserScore.text = result.Leaderboard[i].StatValue.ToString();

							leaderboardRankElement.UserName.color = View.UserLeaderboardColor;
							leaderboardRankElement.UserRank.color = View.UserLeaderboardColor;
							leaderboardRankElement.UserScore.color = View.UserLeaderboardColor;

							leaderBoardPanelElement.UserRankRoot.gameObject.SetActive(true);
						}

						break;
					}
				}
			}
		}

		// after all ranks recieved, allow "get rank" again
		if (_ranksFetched == _ranksToFecth)
		{
			_alreadyFetching = false;
		}
	}

	private void BuyTicketButtonOnClick()
	{
		PurchaseItemRequest request = new PurchaseItemRequest
		{
			CatalogVersion = "Boosts",
			ItemId = "TournementEntry",
			Price = int.Parse(PlayFabDataStore.TitleData["TournamentStartBalance"]),
			VirtualCurrency = "CD",
		};

		PlayFabClientAPI.PurchaseItem(request,
		(result) =>
		{
			OnBuyTicketComplete(result);
		},
		(balErr) =>
		{
			Debug.Log("Error executing cloudscript 'PurchaseTournamentTicket'");
			PlayFabErrorHandler.HandlePlayFabError(balErr);
		});
	}

	private void OnBuyTicketComplete(PurchaseItemResult result)
	{
		// After a successful purchase the virtual currency balance is requested again.
		AccountService.GetUserVirtualCurrency();
	}
}
