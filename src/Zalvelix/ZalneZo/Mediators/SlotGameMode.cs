/*
 * Base behaviour for a slot game mode, holding a CoreSlotsMediator and view that must be assigned
 * because they are not injected. OnEnterGameMode creates the pulse animator that Update, Spin and
 * OnExitGameMode rely on, so it has to run first. A spin clears highlights, starts the nudge
 * timer, locks input and reports success. When the reels stand, OnSlotsStand refills Rewards and
 * matchedPaylines from ReelJudge. CalculateGameModeBonuses then reads them to highlight winning
 * payout rows, updates win stats and currency, dispatches a PlayFab user data update and fires
 * OnSpinSignal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvelix.Extensions;
using Zalvelix.ZalneZo.api;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Utility;
using Zalvelix.ZalneZo.Views;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Collections;
using ValraRia.Utilities;

namespace Zalvelix.ZalneZo.Mediators
{
    [Serializable]
    public class SlotGameMode
    {
        [Serializable]
        public class MatchDictionary : SerializableDictionary<List<SymbolView>, PayoutMatcher>
        {
            public MatchDictionary() : base("Key", "Value", "New Key")
            {
            }
        }

        /// <summary>
        /// Filled in place by OnSlotsStand; CalculateGameModeBonuses reads the mini-game entry from
        /// it.
        /// </summary>
        public RewardDictionary Rewards = new RewardDictionary();
        /// <summary>
        /// Winning lines keyed by their symbols, refilled on each stand and used to pick which
        /// payout rows to highlight.
        /// </summary>
        public Dictionary<List<SymbolView>, PayoutMatcher> matchedPaylines = new Dictionary<List<SymbolView>, PayoutMatcher>();

        [Inject]
        public CoreSlotsSettings CoreSlotsSettings { get; set; }

        [Inject]
        public OnSpinSignal OnSpinSignal { get; set; }

        [Inject]
        public PlayFabDataStore PlayFabDataStore { get; set; }

        [Inject]
        public UpdateUserDataSignal UpdateUserDataSignal { get; set; }

        [Inject]
        public SplashScreenServicer SplashScreenServicer { get; set; }

        [Inject]
        public CasinoHouse CasinoHouse { get; set; }

        [Inject]
        public ReelManager ReelManager { get; set; }

        [Inject]
        public ReelJudge ReelJudge { get; set; }

        [Inject]
        public ReelDealer ReelDealer { get; set; }

        [Inject]
        public AudioServices.AudioService AudioService { get; set; }

        public CoreSlotsView View { get; set; }

        public CoreSlotsMediator Mediator { get; set; }

        protected PulseAnimator payoutsAnimator;
        /// <summary>
        /// Reused list of symbol transforms handed to payoutsAnimator, cleared and refilled on each
        /// win.
        /// </summary>
        protected List<Transform> animatedPayoutsAlloc = new List<Transform>();

        protected Dictionary<string, object> nonalloc_requestParams = new Dictionary<string, object>();
        protected ExecuteCloudScriptRequest nonalloc_request = new ExecuteCloudScriptRequest();

        /// <summary>
        /// The amount of Bonus Coins this GameMode is using.
        /// </summary>
        public int BonusCurrency {
            get; 
            set; 
        }

        public virtual int Currency {
            get; 
            set; 
        }

        public virtual float RewardMultiplier {
            get; 
            set; 
        }

        public virtual bool FreeSpin {
            get; 
            set; 
        }

        /// <summary>
        /// Stored on Mediator rather than here, so reads and writes go to Mediator.LastSpinWasFree.
        /// </summary>
        protected virtual bool m_lastSpinWasFree {
            get {
                return Mediator.LastSpinWasFree;
            }
            set {
                Mediator.LastSpinWasFree = value;
            }
        }

        public virtual bool AllowInputButtons {
            get; 
            set; 
        }

        public virtual void OnEnterGameMode() {
            // Created here rather than at construction, so Update and ClearHighlightedPayouts need
            // this to have run first; pulses scale between 1 and 1.2 on x and y.
            payoutsAnimator = new PulseAnimator() {
                minPulse = Vector3.one,
                maxPulse = new Vector3(1.2f, 1.2f, 1f)
            };
        }

        public virtual void Update() {
            payoutsAnimator.Update();
        }

        public virtual void OnExitGameMode()
        {
            ClearHighlightedPayouts();
        }

        public virtual void Spin(Action<bool> spinSuccessCallback)
        {
            // Clears the last spin's highlighted rows and pulses before the reels move.
            ClearHighlightedPayouts();

            View.ButtonPulseAnimation.Stop();
            View.timerAnimator.SetTrigger(Mediator.Hash_triggerStartTimer);
            // The timer starts full at TimeForNudges; AllowInputButtons stays false until
            // OnSlotsStand sets it again.
            View.TimerUI.SetCurrentValue(CoreSlotsSettings.TimeForNudges);
            AllowInputButtons = false;
            View.ButtonEnable(AllowInputButtons);

            View.EnableNudgeVisuals(false);
            
            
            View.OnButtonSpin();
            View.SpinButtonText.text = "STOP";
            // The base mode always reports success; the callback is optional.
            if (spinSuccessCallback != null)
            {
                spinSuccessCallback(true);
            }
        }

        public virtual void OnSlotsStand() {
            // Copying into interface-typed locals lets these fields be passed by ref; the callee
            // fills the same instances, but a replacement object assigned through ref would reach
            // only the local.
            IDictionary<PayoutTypes, int> rewards = Rewards;
            IDictionary<List<SymbolView>, PayoutMatcher> matched = matchedPaylines;
            ReelJudge.GatherRewardsNonAlloc(ReelManager, CasinoHouse.LineIndex, ref rewards);
            ReelJudge.GetMatchLines(ReelManager, CasinoHouse.LineIndex, ref matched);


            AllowInputButtons = true;

        }

        public virtual void CalculateGameModeBonuses(SpinResultsData spinResultsData, float duration) {
            if (spinResultsData.Winnings != 0)
            {
                AudioService.PlayPooledClip("Noise", "WIN_NOISE");
                Transform parent = View.LastWinUI.transform;
                animatedPayoutsAlloc.Clear();
                foreach (var payout in matchedPaylines.Values)
                {
                    int groupIndex = payout.GroupId;

                    var group = View.PayoutGroupViews[groupIndex];
                    if (group)
                    {
                        // Finds the row in the payout's group whose PayoutID matches; payouts with
                        // no such row are skipped.
                        int payoutRow = group.RowViews.IndexOf(row => row && row.PayoutID == payout.PayoutId);
                        if(payoutRow < 0)continue;

                        var line = group.TextForPayoutLines[payoutRow];

                        if (line)
                        {
                            line.color = group.HighlightedFontColor;
                        }

                        // Every symbol image in the row is collected so they all pulse together.
                        var symbolsInRow = group.RowViews[payoutRow].SymImages.Select((UnityEngine.UI.Image i)=>i.transform);
                        animatedPayoutsAlloc.AddRange(symbolsInRow);
                    }

                }
                payoutsAnimator.Load(animatedPayoutsAlloc, 1);
            }
            else
            {
                int miniGameReward = 0;
                // TryGetValue leaves 0 when no mini-game reward was gathered, so the no-win sound
                // plays.
                Rewards.TryGetValue(PayoutTypes.MINI_GAMES, out miniGameReward);

                if (miniGameReward < 1 && spinResultsData.Winnings < 1)
                {
                    AudioService.PlayPooledClip("Noise", "NO_WIN_NOISE");
                }
            }



            // Winnings are truncated for the stored amount and currency: 12.7 records 12, adds 12
            // to Currency and shows 12, while BiggestWin is compared against the untruncated
            // value.
            CoreSlotsSettings.LastWinAmount = (int)spinResultsData.Winnings;
            Currency += (int)spinResultsData.Winnings;
            View.LastWinUI.SetTargetValue(System.Math.Floor(spinResultsData.Winnings));
            if (spinResultsData.Winnings > CoreSlotsSettings.BiggestWin) {
                CoreSlotsSettings.BiggestWin = (int)spinResultsData.Winnings;
            }

            UpdatePlayerDataOnServer();

            // Stops the nudge timer animation once results are settled.
            View.timerAnimator.speed = 0;
            OnSpinSignal.Dispatch(spinResultsData);
            View.UpdateUI();
        }

        protected void InsertNewScoreRecord(int score, bool isPartOfWin)
        {
            int[] scores = CoreSlotsSettings.Scores;
            bool[] scoreWasPartOfWin = CoreSlotsSettings.ScoreWasPartOfWin;

            int len = Mathf.Min(scores.Length, scoreWasPartOfWin.Length);

            // Walks from the end so each slot copies its left neighbour before that neighbour is
            // overwritten: scores [5,4,3] with a new 9 become [9,5,4], dropping the oldest. Only
            // the shorter array's length is shifted.
            for (int i = len - 1; i >= 0; i--) {
                scores[i] = (i == 0 ? score : scores[i - 1]);
                scoreWasPartOfWin[i] = (i == 0 ? isPartOfWin : scoreWasPartOfWin[i - 1]);
            }

            var skillBasedInfoView = View.SkillBasedInfoView;
            // The info view is optional; the record is kept even without it.
            if (skillBasedInfoView) {
                skillBasedInfoView.SetStartingScores(scores, scoreWasPartOfWin);
            }
        }

        private Dictionary<string, string> dataToPass = new Dictionary<string, string>();
        private UpdateUserDataRequest updateUserData = new UpdateUserDataRequest();
        public void UpdatePlayerDataOnServer() {
            int maxLine = (int)((CoreSlotsSettings.MaxAvailableLine * 0.5f) - 0.5f);
            // The dictionary and request are reused; Data points at the same cleared and refilled
            // dictionary on every call.
            dataToPass.Clear();
            dataToPass["ScoresFromLastFive"] = Extensions.JsonWrapperExtensions.PlayfabObjectToJson(CoreSlotsSettings.Scores);
            dataToPass["ScoreWasPartOfWin"] = Extensions.JsonWrapperExtensions.PlayfabObjectToJson(CoreSlotsSettings.ScoreWasPartOfWin);
            dataToPass["LastWinAmount"] = Extensions.JsonWrapperExtensions.PlayfabObjectToJson(CoreSlotsSettings.LastWinAmount);
            dataToPass["BiggestWin"] = Extensions.JsonWrapperExtensions.PlayfabObjectToJson(CoreSlotsSettings.BiggestWin);
            dataToPass["FavoriteGame"] = Extensions.JsonWrapperExtensions.PlayfabObjectToJson(CoreSlotsSettings.FavoriteGame);
            dataToPass["MaxAvailableLine"] = Extensions.JsonWrapperExtensions.PlayfabObjectToJson(maxLine);

            updateUserData.Data = dataToPass;

            UpdateUserDataSignal.Dispatch(updateUserData);
        }

        /// <summary>
        /// Stops every pulse and returns every payout text line of every group to its normal color,
        /// undoing the highlights from CalculateGameModeBonuses.
        /// </summary>
        protected virtual void ClearHighlightedPayouts()
        {
            payoutsAnimator.UnLoad();

            for (int ii = 0; ii < View.PayoutGroupViews.Length; ++ii)
            {
                var group = View.PayoutGroupViews[ii];
                for (int t = 0; t < group.TextForPayoutLines.Length; ++t)
                {
                    var line = group.TextForPayoutLines[t];
                    if (line)
                    {
                        line.color = group.NormalFontColor;
                    }
                }
            }
        }
    }
}
