/*
 * Idle slot state that waits for the player to press spin. On entry it subscribes to the
 * nudge-review, tournament and boost signals, starts pulsing every symbol on a matched payline,
 * and shows the level-up splash if flagged. Update drives the pulse, and OnExitState undoes all of
 * it. ChangeGameState checks credit and always requests a transition: to OnNextGameState after
 * recording a play for the game title when the bet can be paid, otherwise to OnFailedGameState
 * with an out-of-credits splash.
 */
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Models;
using Zalvelix.ZalneZo.Utility;
using Zalvelix.ZalneZo.Views;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace Zalvelix.ZalneZo.Mediators
{
    [Serializable]
    public class ReadyToSpinGameState : SlotGameState
    {
        /// <summary>
        /// Other code compares against this ID to recognise the ready state, for example to keep
        /// the win text showing.
        /// </summary>
        public const int StaticStateID = 0;

        #region Injects
        [Inject] public ForceSpinDeactiveSignal ForceSpinDeactiveSignal { get; set; }

        [Inject] public OnTournamentHasStartedSignal OnEnterTournamentSignal { get; set; }

        [Inject] public UseBoostSignal UseBoostSignal { get; set; }

        [Inject] public SplashScreenServicer SplashScreenServicer { get; set; }

        [Inject("NewLevelMessage")] public SplashScreenData NewLevelMessage { get; set; }

        [Inject("MultiBoostActivatedMessage")] public SplashScreenData MultiBoostActivatedMessage { get; set; }

        [Inject("OutOfCreditsStandardMessage")] public SplashScreenData OutOfCreditsStandardMessage { get; set; }

        #endregion


        #region Local Fields

        /// <summary>
        /// Target of the nudge-review transition; it is assigned from outside, not injected.
        /// </summary>
        public SlotGameState ShowReviewGameState { get; set; }

        private PulseAnimator pulseAnimator = new PulseAnimator();

        private bool m_spunAtleastOnce;

        /// <summary>
        /// Reused for every level-up splash; DisplayAnnouncements overwrites all three slots before
        /// each display.
        /// </summary>
        private object[] NewLevelMessageInfo1Params = new object[] { string.Empty, string.Empty, string.Empty };

        private object[] MultiBoostMessageInfo1Params = new object[] { 1f };

        /// <summary>
        /// Three bomb boosts and three multi boosts, granted in one call when the level-up splash
        /// closes.
        /// </summary>
        private string[] NewLevelBoostGrantList = new string[] { "bomb_boost", "bomb_boost", "bomb_boost", "multi_boost", "multi_boost", "multi_boost" };

        #endregion

        #region Properties
        public override int StateID { get { return StaticStateID; } }

        #endregion


        #region Overrides
        public override void OnEnterState()
        {
            base.OnEnterState();

            ForceSpinDeactiveSignal.AddListener(ShowBestNudges);
            OnEnterTournamentSignal.AddListener(OnEnterTournament);
            UseBoostSignal.AddListener(RequestUseBoost);

            // load up pulsing symbols
            var triggerewardedButtons = GameMode.matchedPaylines.Keys.SelectMany(Symbol => Symbol).Distinct().Select(symbol => symbol.symbolImage.transform).ToList();
            // Pulse rate is 2 × blink count / show period, so 3 blinks over 1.5 s gives 4; a
            // near-zero count or period falls back to 2 to avoid dividing by zero.
            float pulseFrequency = (CoreSlotsSettings.WinShowPeriod < float.Epsilon || CoreSlotsSettings.WinShowBlinkCount < float.Epsilon) ?
                2 : (2 * CoreSlotsSettings.WinShowBlinkCount / CoreSlotsSettings.WinShowPeriod);
            pulseAnimator.Load(triggerewardedButtons, pulseFrequency);

            DisplayAnnouncements();
        }

        public override void Update()
        {
            base.Update();
            pulseAnimator.Update();
        }

        public override void ChangeGameState()
        {
            CheckIfCanSpin();
        }

        public override void OnExitState()
        {
            pulseAnimator.UnLoad();
            ForceSpinDeactiveSignal.RemoveListener(ShowBestNudges);
            OnEnterTournamentSignal.RemoveListener(OnEnterTournament);
            UseBoostSignal.RemoveListener(RequestUseBoost);
            base.OnExitState();
        }
        #endregion

        #region Local Methods
        protected virtual void CheckIfCanSpin()
        {
            SlotGameState nextGameState = OnNextGameState;
            // Free spins skip the check; otherwise the bet is truncated to int, so 50 credits
            // fails against a bet of 60 and 60 credits passes.
            bool hasEnoughBet = GameMode.FreeSpin || GameMode.Currency >= (int)CasinoHouse.TotalBet;
            AudioService.PlayPooledClip("Noise", "SPIN_PRESS");
            if (!hasEnoughBet)
            {
                // The splash text receives current credits and total bet; "Wait" only closes the
                // splash, while "To Store." opens the shop.
                OutOfCreditsStandardMessage.Info1FormatParameters = new object[] { this.GameMode.Currency, this.CasinoHouse.TotalBet };
                OutOfCreditsStandardMessage.buttons = new[]
                {
                  new ButtonData{ ButtonText = "Wait", CallWhenClicked = null },
                  new ButtonData{ ButtonText = "To Store.", CallWhenClicked = View.OnButtonShop }
                };
                SplashScreenServicer.Display(OutOfCreditsStandardMessage);
                // Stops the reels and resets the button label before moving to the failure state.
                ReelManager.FullStop();
                View.SpinButtonText.text = "SPIN";
                nextGameState = OnFailedGameState;
            }
            else
            {
                int gamesPlayed = 0;
                // TryGetValue leaves 0 for a title not yet counted, so the first spin stores 1.
                CoreSlotsSettings.FavoriteGame.TryGetValue(View.GameTitle, out gamesPlayed);
                CoreSlotsSettings.FavoriteGame[View.GameTitle] = gamesPlayed + 1;
                m_spunAtleastOnce = true;
            }
            // Reached on both paths, so a spin press always leaves this state.
            InternalChangeState.Invoke(nextGameState);
        }

        protected void ShowBestNudges()
        {
            // Fired by the force-spin-deactive signal; hands control to the nudge-review state.
            InternalChangeState.Invoke(ShowReviewGameState);
        }

        protected virtual void DisplayAnnouncements()
        {
            // Each display adds GrantLevelUpBoosts to the close event; the handler removes itself
            // after granting, so boosts are paid once per display.
            if (NewLevelMessage.Show)
            {
                NewLevelMessageInfo1Params[0] = CasinoHouse.LineTable[CasinoHouse.MaxLineIndex] + " Availible Paylines";
                NewLevelMessageInfo1Params[1] = CasinoHouse.BetTable[CasinoHouse.MaxBetIndex] + " Availible Max Bet Multiplier";
                NewLevelMessageInfo1Params[2] = "Earned extra boosts!";

                NewLevelMessage.OnSplashClosed.AddListener(GrantLevelUpBoosts);
                NewLevelMessage.Info1FormatParameters = NewLevelMessageInfo1Params;
                SplashScreenServicer.Display(NewLevelMessage);
            }
        }

        private void GrantLevelUpBoosts()
        {
            Mediator.AccountService.GrantVirtualGood(
                "Boosts",
                "Level up Bonus",
                NewLevelBoostGrantList);
            NewLevelMessage.OnSplashClosed.RemoveListener(GrantLevelUpBoosts);
        }

        /// <summary>
        /// IDs other than the one-time multiplier only push player data to the server.
        /// </summary>
        private void RequestUseBoost(int boostID)
        {
            switch ((BoostID)boostID)
            {
                case BoostID.ONE_TIME_MULTI:

                    int boostCount = this.Mediator.GetNumBoost("multi_boost");
                    // With no multi boosts left, the shop opens and nothing is consumed.
                    if (boostCount < 1)
                    {
                        View.OnButtonShop();
                        break;
                    }

                    // Multiplier is at least 1 even if the setting is lower.
                    GameMode.RewardMultiplier = Mathf.Max(1f, CoreSlotsSettings.MultiForOneTimeMultiBoost);
                    this.MultiBoostMessageInfo1Params[0] = this.GameMode.RewardMultiplier;
                    this.MultiBoostActivatedMessage.Info1FormatParameters = this.MultiBoostMessageInfo1Params;
                    this.SplashScreenServicer.Display(this.MultiBoostActivatedMessage);
                    this.Mediator.ConsumeBoost("multi_boost");
                    GameMode.UpdatePlayerDataOnServer();

                    // Stops listening, so only one multiplier boost can be used until this state
                    // is entered again.
                    UseBoostSignal.RemoveListener(RequestUseBoost);
                    break;
                default:
                    GameMode.UpdatePlayerDataOnServer();
                    break;
            }
        }

        public void OnEnterTournament(float timeAvailble, int coinsToStartWith, TournamentReward[] rewards)
        {
            // Switches the mediator to the tournament mode with the given starting coins.
            Mediator.SetGameMode("Tournament", coinsToStartWith);

        }
        #endregion
    }
}
