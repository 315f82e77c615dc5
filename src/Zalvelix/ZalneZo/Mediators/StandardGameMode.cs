/*
 * Implements the standard game mode. The player's balance is the "CD" virtual currency in
 * PlayFabDataStore, and each change is mirrored to the server through the "UpdateUserCurrency"
 * cloud script. Spin asks the "SyncDataAndCheckIfCanSpin" script whether the bet is allowed. It
 * retries once on error and restores the pre-spin balance if the retry fails, then reports the
 * answer through the stored callback. After each round, CalculateGameModeBonuses applies
 * multipliers, counts down free spins, pays skill-based top bonuses and grants a free spin when
 * all recorded skill scores are perfect.
 */
using System;
using Zalvelix.Extensions;
using Zalvelix.ZalneZo.api;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Models;
using Zalvelix.ZalneZo.Services;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zalvelix.ZalneZo.Mediators
{
	[Serializable]
	public class StandardGameMode : SlotGameMode
	{
		/// <summary>
		/// One-element parameter array, reused for the free-spin end splash text.
		/// </summary>
		private string[] OutOfCreditsInfo1Params = new[] {string.Empty};
		
		private ButtonData[] OutOfCreditsButtons = new ButtonData[2];
		private ButtonData[] SpinErrorButtons = new ButtonData[1];
		
		[Inject] public VirtualCurrencyChangedSignal VirtualCurrencyChangedSignal { get; set; }
		[Inject] public OnTournamentHasStartedSignal OnEnterTournamentSignal	  { get; set; }
		[Inject] public ExecuteCloudScriptSignal ExecuteCloudScriptSignal		  { get; set; }
		[Inject] public UnityIAPPlugin.UnityIAPService UnityIAPService			  { get; set; }

		[Inject("BigWinSplash")]		public SplashScreenData BigWinSplash		{ get; set; }
		[Inject("FreeSpinSplash")]		public SplashScreenData FreeSpinSplash		{ get; set; }
		[Inject("FreeSpinEndSplash")]	public SplashScreenData FreeSpinEndSplash	{ get; set; }
		[Inject("SpinErrorMessage")]	public SplashScreenData SpinErrorMessage	{ get; set; }

		[Inject("MissedPayoutsMessage")]		 public SplashScreenData MissedPayoutsMessage		  { get; set; }
		[Inject("OutOfCreditsStandardMessage")]  public SplashScreenData OutOfCreditsStandardMessage  { get; set; }

		/// <summary>
		/// Balance captured at the start of Spin. It is written back through Currency when the spin
		/// request finally fails.
		/// </summary>
		private int m_currencyRefundOnFail = 0;
		private int m_FreeSpinsLeft 		= 0;
		private int m_GrantedFreeSpins 		= 0;
		private int m_creditsFromFreeSpins 	= 0;
		private int m_topWinSkill			= 0;

		/// <summary>
		/// Callback passed to Spin. It receives the server's answer, or false on failure.
		/// </summary>
		private Action<bool> m_onSpinResponse;

		#region Properties

		/// <summary>
		/// Derived from the number of remaining free spins; the setter ignores assignments.
		/// </summary>
		public override bool FreeSpin
		{
			get { return m_FreeSpinsLeft > 0; }
			set { }
		}

		/// <summary>
		/// Reads 0 when the store, its currency map or the "CD" entry is missing.
		/// </summary>
		public override int Currency
		{
			get
			{
				if (PlayFabDataStore == null) 
				{ return 0; }
				if (PlayFabDataStore.VirtualCurrency == null)
				{ return 0;}

				if (!PlayFabDataStore.VirtualCurrency.ContainsKey("CD"))
				{ return 0; }

				return PlayFabDataStore.VirtualCurrency["CD"];
			}
			// Computes the change from the stored balance, writes the new value locally and, if
			// the change is non-zero, sends it to the server. If "CD" is absent, oldCurrency stays
			// 0 and SetCurrency writes nothing, but the full value is still sent as the delta.
			set
			{
				if (PlayFabDataStore == null) { return; }
				if (PlayFabDataStore.VirtualCurrency == null) { return; }

				var oldCurrency = 0;
				PlayFabDataStore.VirtualCurrency.TryGetValue("CD", out oldCurrency);

				var delta = value - oldCurrency;
				SetCurrency(value);

				if (delta != 0)
				{ UpdateCurrency(delta); }
			}
		}

		/// <summary>
		/// Local-only update: writes the balance and raises VirtualCurrencyChangedSignal without a
		/// server call. Used when the server already holds the value.
		/// </summary>
		private void SetCurrency(int value)
		{
			if (PlayFabDataStore == null) { return; }
			if (PlayFabDataStore.VirtualCurrency == null) { return; }
			if (!PlayFabDataStore.VirtualCurrency.ContainsKey("CD")) { return; }

			PlayFabDataStore.VirtualCurrency["CD"] = value;
			VirtualCurrencyChangedSignal.Dispatch();
		}

		/// <summary>
		/// Sends the change as a direction plus a magnitude; for example, delta -25 becomes Action
		/// "subtract" with Amount 25. The shared request objects are overwritten on every call.
		/// </summary>
		private void UpdateCurrency(int delta)
		{
			nonalloc_requestParams.Clear();
			nonalloc_requestParams["Action"] = delta > 0 ? "add" : "subtract";
			nonalloc_requestParams["Amount"] = Mathf.Abs(delta);

			nonalloc_request.FunctionName = "UpdateUserCurrency";
			nonalloc_request.FunctionParameter = nonalloc_requestParams;
			nonalloc_request.GeneratePlayStreamEvent = true;

			ExecuteCloudScriptSignal.Dispatch(nonalloc_request);
		}

		private bool m_allowInputButtons = true;
		public override bool AllowInputButtons
		{
			get { return m_allowInputButtons; }
			set { m_allowInputButtons = value; }
		}

		#endregion

		public override void OnEnterGameMode()
		{
			base.OnEnterGameMode();

			// Goes through the Currency setter, so a non-zero bonus is also sent to the server.
			Currency += BonusCurrency;
			RewardMultiplier = 1;
			FreeSpin = false;

			// OnResultEnd re-enables input once the splashes close; the listener is removed again
			// in OnExitGameMode.
			SplashScreenServicer.OnSplashesClosed.AddListener(OnResultEnd);

			CoreSlotsSettings.PaylineIndex = CasinoHouse.LineIndex;
			int[] reelSizes = CoreSlotsSettings.GetReelSizes();
			int[][] wheelsDeck = ReelDealer.BuildDeck(reelSizes);
			ReelManager.SetReelSymbols(wheelsDeck);

			OutOfCreditsButtons[0] = new ButtonData {
				ButtonText = "Wait",
				CallWhenClicked = null,
			};
			OutOfCreditsButtons[1] = new ButtonData {
				ButtonText = "To Store.",
				CallWhenClicked = View.OnButtonShop,
			};
			
			SpinErrorButtons[0] = new ButtonData {
				ButtonText = "Continue",
				CallWhenClicked = null,
			};
		}

		/// <summary>
		/// Order matters here. RewardMultiplier is applied and reset first, the big-win check uses
		/// that amount, and only then is the bet multiplier applied. For example, winnings of 37
		/// with multiplier 2 become 74, which is checked against BigWinThreshold, and with
		/// BetMultipler 3 they become 222.
		/// </summary>
		public override void CalculateGameModeBonuses(SpinResultsData spinResultsData, float duration)
		{
			spinResultsData.Winnings = Mathf.Floor(spinResultsData.Winnings * RewardMultiplier);
			RewardMultiplier = 1;

			BigWinSplash.Show = spinResultsData.Winnings >= CoreSlotsSettings.BigWinThreshold;
			spinResultsData.Winnings = Mathf.Floor(spinResultsData.Winnings * CasinoHouse.BetMultipler);

			// During free spins, winnings accumulate and one spin is used up. The score is
			// recorded as 0 and flagged as part of a win, and the skill and missed-payout logic is
			// skipped. When the last free spin is used, the end splash shows the total or
			// "Complete!", and the counters reset.
			if (m_FreeSpinsLeft > 0)
			{
				m_creditsFromFreeSpins += (int) spinResultsData.Winnings;
				m_FreeSpinsLeft -= 1;

				if (m_FreeSpinsLeft < 1)
				{
					FreeSpinEndSplash.Show = true;
					OutOfCreditsInfo1Params[0] = m_creditsFromFreeSpins > 0 ?
						 string.Format("{0} Won !!!", m_creditsFromFreeSpins) : "Complete!";
					FreeSpinEndSplash.Info1FormatParameters = OutOfCreditsInfo1Params;
					m_FreeSpinsLeft 		= 0;
					m_GrantedFreeSpins 		= 0;
					m_creditsFromFreeSpins 	= 0;
				}

				InsertNewScoreRecord(0, true);
				base.CalculateGameModeBonuses(spinResultsData, duration);
				return;
			}

			// Skill bonuses apply only to a paying round with no mini-game reward. Otherwise a
			// missed-payout splash may appear and a score of 0 is recorded.
			var miniGameRewards = 0;
			spinResultsData.rewards.TryGetValue(PayoutTypes.MINI_GAMES, out miniGameRewards);
			var canGetSkillBonus = miniGameRewards == 0;
			canGetSkillBonus &= spinResultsData.Winnings > 0;
			if (canGetSkillBonus)
			{
				CalculateSkillRewards(spinResultsData, duration);
				base.CalculateGameModeBonuses(spinResultsData, duration);
				return;
			}

			var canDisplayMissedMessage = true;
			canDisplayMissedMessage &= ReelJudge.HasLostPayouts(ReelManager, CasinoHouse.LineIndex);
			if (canDisplayMissedMessage)
			{
				SplashScreenServicer.Display(MissedPayoutsMessage);
			}

			InsertNewScoreRecord(0, false);
			base.CalculateGameModeBonuses(spinResultsData, duration);
		}

		protected virtual void CalculateSkillRewards(SpinResultsData spinResultsData, float duration)
		{
			// Integer maths: truncated elapsed seconds are subtracted from TimeForNudges + 1,
			// times 100, divided by TimeFor100TimerScore, then clamped to 0..100. For example,
			// with TimeForNudges 10, TimeFor100TimerScore 5 and duration 3.4: (11 - 3) * 100 =
			// 800, 800 / 5 = 160, clamped to 100.
			var skillBasedScore = Mathf.Max(0, CoreSlotsSettings.TimeForNudges + 1 - (int) duration) * 100;
			skillBasedScore /= CoreSlotsSettings.TimeFor100TimerScore;
			skillBasedScore = Mathf.Clamp(skillBasedScore, 0, 100);

			var reelsAreMatching = ReelJudge.IsPerfectMatch(ReelManager, CasinoHouse.LineIndex);

			// Only a perfect match on the selected payline earns a non-zero recorded score.
			// BestWin means a perfect match at the full score.
			var baseScore = reelsAreMatching ? skillBasedScore	: 0;

			spinResultsData.BestWin = baseScore == 100;

			if (spinResultsData.Winnings < 1.0f)
			{ skillBasedScore = 0; }

			// Sums the TopBonus of every matched payline and pays the share set by the timer
			// score. For example, a top bonus of 50 at score 60 adds (int)(50 * 60 / 100.0) = 30.
			m_topWinSkill = 0;
			if (reelsAreMatching)
			{
				foreach (var pair in matchedPaylines)
				{
					var matcher = pair.Value;
					m_topWinSkill += matcher.TopBonus;
				}

				var skillBasedTopWins = (int) (m_topWinSkill * skillBasedScore / 100.0f);					
				spinResultsData.Winnings += skillBasedTopWins;
				spinResultsData.TopBonusAmount = skillBasedTopWins;
			}	

			InsertNewScoreRecord(baseScore, false);
			View.SkillBasedInfoView.ReceiveNewFinalScore(baseScore, skillBasedScore);

			// When every recorded score is perfect, exactly one free spin is granted and the
			// free-spin splash is flagged.
			if (AreAllRecordedScoresPerfect())
			{
				m_GrantedFreeSpins = 1;
				m_FreeSpinsLeft = m_GrantedFreeSpins;
				m_creditsFromFreeSpins = 0;
				FreeSpinSplash.Show = true;
			}
		}

		public override void OnExitGameMode()
		{
			SplashScreenServicer.OnSplashesClosed.RemoveListener(OnResultEnd);
			base.OnExitGameMode();
		}

		/// <summary>
		/// The balance is saved before base.Spin so a failed request can restore it. base.Spin gets
		/// null because this class reports the outcome itself once the server replies.
		/// </summary>
		public override void Spin(Action<bool> spinSuccessCallback)
		{
			m_currencyRefundOnFail = Currency;
			m_onSpinResponse = spinSuccessCallback;

			base.Spin(null);

			RequestSpin(true);
		}

		/// <summary>
		/// With retry true, a transport error sends one more request through OnSpinError; with
		/// retry false, a transport error ends in OnRetrySpinError.
		/// </summary>
		protected virtual void RequestSpin(bool retry = true)
		{
			nonalloc_request.FunctionName = "SyncDataAndCheckIfCanSpin";
			nonalloc_requestParams.Clear();
			nonalloc_requestParams["freeSpin"] = FreeSpin;
			nonalloc_requestParams["totalBet"] = (int) CasinoHouse.TotalBet;
			nonalloc_request.FunctionParameter = nonalloc_requestParams;
			nonalloc_request.GeneratePlayStreamEvent = false;

			if (retry)
			{ PlayFabClientAPI.ExecuteCloudScript(nonalloc_request, OnServerSpinResponse, OnSpinError); }
			else
			{ PlayFabClientAPI.ExecuteCloudScript(nonalloc_request, OnServerSpinResponse, OnRetrySpinError); }
		}

		/// <summary>
		/// These handlers do nothing once View or Mediator has been destroyed. A cloud-script
		/// error, as opposed to a transport error, triggers one rebuilt request whose result goes
		/// to OnRetyResult.
		/// </summary>
		protected virtual void OnServerSpinResponse(ExecuteCloudScriptResult executeCloudScriptResult)
		{
			if (!View || !Mediator)
			{ return; }

			if (executeCloudScriptResult.Error == null)
			{
				OnSuccessSpinResponse(executeCloudScriptResult.FunctionResult.ToString());
				return;
			}

			// FunctionParameter points to the same dictionary that is cleared and refilled below,
			// so it ends up with the new values.
			nonalloc_request.FunctionName = "SyncDataAndCheckIfCanSpin";
			nonalloc_request.FunctionParameter = nonalloc_requestParams;
			nonalloc_requestParams.Clear();
			nonalloc_requestParams["freeSpin"] = FreeSpin;
			nonalloc_requestParams["totalBet"] = (int) CasinoHouse.TotalBet;
			nonalloc_request.GeneratePlayStreamEvent = false;

			PlayFabClientAPI.ExecuteCloudScript(nonalloc_request, OnRetyResult, OnSpinError);
		}

		protected virtual void OnRetyResult(ExecuteCloudScriptResult executeCloudScriptResult)
		{
			if (!View || !Mediator)
			{ return; }

			if (executeCloudScriptResult.Error == null)
			{
				OnSuccessSpinResponse(executeCloudScriptResult.FunctionResult.ToString());
				return;
			}

			OnFailedSpinResponse(executeCloudScriptResult);
		}

		/// <summary>
		/// The server's balance replaces the local one without another server update. If the server
		/// refuses the spin, an out-of-credits splash shows the balance and the bet, with Wait and
		/// Store buttons.
		/// </summary>
		protected virtual void OnSuccessSpinResponse(string json)
		{
			if (!View || !Mediator)
			{ return; }

			var response = json.PlayfabJsonToObject<SyncDataAndCheckIfCanSpinResult>();
			SetCurrency(response.CurrencyAmount);

			if (!response.CanSpin)
			{
				OutOfCreditsStandardMessage.Info1FormatParameters = new object[] {Currency, CasinoHouse.TotalBet};
				OutOfCreditsStandardMessage.buttons = OutOfCreditsButtons;
				SplashScreenServicer.Display(OutOfCreditsStandardMessage);
			}

			m_onSpinResponse?.Invoke(response.CanSpin);
		}

		protected virtual void OnSpinError(PlayFabError obj)
		{
			if (!View || !Mediator)
			{ return; }

			RequestSpin(false);
		}

		protected virtual void OnRetrySpinError(PlayFabError obj)
		{
			if (!View || !Mediator)
			{ return; }

			Debug.LogWarningFormat( "Connection Error on Retry Request Spin\n" +
									"\tOld Currency:{0}\n" +
									"\tNew Currency:{1}\n" +
									"\tError:{2}",
									m_currencyRefundOnFail,
									Currency,
									obj.ErrorMessage);

			// Restoring through the Currency setter also sends the difference back to the server.
			Currency = m_currencyRefundOnFail;
			SpinErrorMessage.buttons = SpinErrorButtons;
			SplashScreenServicer.Display(SpinErrorMessage);

			ReelManager.FullStop();
			m_onSpinResponse?.Invoke(false);
		}

		protected virtual void OnFailedSpinResponse(ExecuteCloudScriptResult executeCloudScriptResult)
		{
			if (!View || !Mediator)
			{ return; }

			Currency = m_currencyRefundOnFail;
			Debug.LogErrorFormat(	Mediator.gameObject,
									"Failed on Spin Response: {0}\n\t{1}\n{2}",
									executeCloudScriptResult.Error.Error,
									executeCloudScriptResult.Error.Message,
									executeCloudScriptResult.Error.StackTrace);

			ReelManager.FullStop();
			m_onSpinResponse?.Invoke(false);
		}

		/// <summary>
		/// Input stays disabled while a free spin is pending.
		/// </summary>
		protected virtual void OnResultEnd()
		{
			if (!FreeSpin)
			{ View.ButtonEnable(AllowInputButtons); }
		}

		/// <summary>
		/// Walks the score history from newest to oldest. Returns true only when every entry is 100
		/// and none has already counted toward a win. Only the length of the shorter array is
		/// checked, so an empty history returns true.
		/// </summary>
		protected bool AreAllRecordedScoresPerfect()
		{
			var values				= CoreSlotsSettings.Scores;
			var wasPartOfReward		= CoreSlotsSettings.ScoreWasPartOfWin;
			var length				= Mathf.Min(values.Length, wasPartOfReward.Length);

			for (var i = length - 1; i >= 0; --i)
			{
				if (values[i] != 100)
				{ return false; }

				if (wasPartOfReward[i])
				{ return false; }
			}

			return true;
		}
	}
}
