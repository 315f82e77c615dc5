/*
 * Implements the tournament game mode. The balance is a local token count that starts from the
 * bonus currency and is debited for each spin without any server call. Entering the mode fixes the
 * payline and the reel deck and keeps the input buttons disabled. A tournament end message turns
 * the result into a boost or a starting balance and switches back to the standard mode.
 */
using System;
using Zalvelix.ZalneZo.api;
using Zalvelix.ZalneZo.Models;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zalvelix.ZalneZo.Mediators
{
	[Serializable]
	public class TournamentGameMode : SlotGameMode 
	{
		private int m_tournamentTokens = 0;

		public TournamentGameMode() { }

		[Inject] public OnExitTournamentSignal OnExitTournamentSignal { get; set; }
		[Inject("OutOfCreditsTournamentMessage")] public SplashScreenData OutOfCreditsTournamentMessage { get; set; }

		#region Model Logic

		/// <summary>
		/// The setter also drives the gold counter UI.
		/// </summary>
		public override int Currency
		{
			get { return m_tournamentTokens; }
			set
			{
				m_tournamentTokens = value;
				View.GoldUI.SetTargetValue(m_tournamentTokens);
			}
		}
		/// <summary>
		/// Always false, so OnEnterGameMode keeps the input buttons disabled.
		/// </summary>
		public override bool AllowInputButtons { get { return false; } set {} }
		public override bool FreeSpin { get; set; }

		#endregion

		public override void OnEnterGameMode()
		{
			base.OnEnterGameMode();
			OnExitTournamentSignal.AddListener(OnExitTournament);
			Mediator.ChangeActivationOfPayoutGroup(2);
			Currency = 0 + BonusCurrency;

			CasinoHouse.LineIndex = 0;
			View.PaylinesSwitch.Select(0);

			var reelStuff = CoreSlotsSettings.ReelsForTournament;
			CoreSlotsSettings.PaylineIndex = 3;

			int[] reelSizes = CoreSlotsSettings.GetReelSizes();
			int[][] wheelsDeck = ReelDealer.BuildDeck(reelSizes);
			ReelManager.SetReelSymbols(wheelsDeck);

			View.UpdateUI(CoreSlotsSettings);

			View.ButtonEnable(AllowInputButtons);
		}

		public override void OnExitGameMode()
		{
			OnExitTournamentSignal.RemoveListener(OnExitTournament);
		}

		/// <summary>
		/// Free spins cost nothing. Otherwise the bet is deducted only when the balance covers it;
		/// for example, a bet of 50 with 40 tokens is refused and nothing is deducted. The callback
		/// is then called synchronously with the result.
		/// </summary>
		public override void Spin(Action<bool> spinSuccessCallback)
		{
			var canSpin = true;
			if (!FreeSpin)
			{
				canSpin = CasinoHouse.TotalBet <= Currency;
				if (canSpin)
				{ Currency -= (int) CasinoHouse.TotalBet; }
			}

			base.Spin(null);

			if (!canSpin)
			{
				OutOfCreditsTournamentMessage.Info1FormatParameters = new object[] {Currency, CasinoHouse.TotalBet};
				OutOfCreditsTournamentMessage.buttons = new ButtonData[] {  new ButtonData
																		    {
																		        ButtonText = "Wait",
																				CallWhenClicked = null,
																		    }
																		};

				SplashScreenServicer.Display(OutOfCreditsTournamentMessage);
				View.SpinButtonText.text = "SPIN";
			}

			spinSuccessCallback(canSpin);
		}

		public override void CalculateGameModeBonuses(SpinResultsData spinResultsData, float duration)
		{
			// After a free spin, every recorded score is flagged as part of a win, so
			// StandardGameMode.AreAllRecordedScoresPerfect will reject them.
			if (m_lastSpinWasFree)
			{
				View.SkillBasedInfoView.ScoresAreInWin();
				m_lastSpinWasFree = false;

				for (var i = CoreSlotsSettings.Scores.Length - 1; i >= 0; --i)
				{ CoreSlotsSettings.ScoreWasPartOfWin[i] = true; }
			}

			base.CalculateGameModeBonuses(spinResultsData, duration);
		}

		public void OnExitTournament(TournamentEndMessage endMsg)
		{
			// This local shadows the Currency property. Boost items leave it at 0, and any other
			// item's amount is passed to the Standard mode switch. The line count and game state
			// are reset first.
			var Currency = 0;
			if (endMsg.ItemID.Equals("multi_boost") || endMsg.ItemID.Equals("bomb_boost"))
			{
				Mediator.AddBoost(endMsg.ItemID, "Tournament Rewards", endMsg.Amount);
				UnityEngine.Debug.Log("OnExitTournament Boosts: " + endMsg.Amount);
			} else {
				Currency = endMsg.Amount;
			}

			Mediator.SetLineNumTo(0);

			View.UpdateUI(CoreSlotsSettings);

			Mediator.SetGameState(ReadyToSpinGameState.StaticStateID);
			Mediator.SetGameMode("Standard", Currency);
		}

	}
}
