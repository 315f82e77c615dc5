/*
 * Runs the nudge phase of a slot round after the reels stop. The player spends a limited number of
 * nudges to shift reels up or down against a countdown. The round ends when the nudges run out,
 * when a payline match appears, or when ChangeGameState is called. OnEnterState subscribes to the
 * reel, boost, symbol and mini-game signals and resets the round's counters. OnExitState passes
 * the credits won to GameMode and then unsubscribes. The flags _inBombBoost and m_inMinigame
 * freeze the countdown and block standing while a bomb boost or a mini-game is running.
 */
using System;
using Zalvelix.ZalneZo.api;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Models;
using Zalvelix.ZalneZo.Services;
using Zalvelix.ZalneZo.Views;
using Obvelor;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zalvelix.ZalneZo.Mediators
{
    [Serializable]
    public class NudgeReelsGameState : SlotGameState 
    {
        public const int StaticStateID = 2;

        [Inject] public RaiseReelPressSignal	RaiseReelPressSignal	{ get; set; }
        [Inject] public LowerReelPressSignal	LowerReelPressSignal	{ get; set; }
        [Inject] public SymbolClickedSignal		SymbolClickedSignal		{ get; set; }
        [Inject] public UseBoostSignal			UseBoostSignal			{ get; set; }
        [Inject] public IUtilityService			Utilites				{ get; set; }
        [Inject] public ExitMiniGameSignal		ExitMiniGameSignal		{ get; set; }
        [Inject] public MiniGamesManager		MiniGamesManager		{ get; set; }
        [Inject] public SplashScreenServicer	SplashScreenServicer	{ get; set; }

        [Inject("BombBoostActivatedMessage")] public SplashScreenData BombBoostActivatedMessage { get; set; }

        public override int StateID { get { return StaticStateID; } }

        /// <summary>
        /// Seconds spent in this state. Update advances it only while neither a bomb boost nor a
        /// mini-game is active. OnExitState hands it to CalculateGameModeBonuses as the round
        /// duration.
        /// </summary>
        private float stateDuration = 2;
        /// <summary>
        /// Pooled alarm clip, started once when five or fewer seconds remain. It is kept here so
        /// Update does not restart it every frame, and so it can be stopped on timeout, on exit or
        /// when a mini-game opens.
        /// </summary>
        private AudioSource AlarmSource {get;set;}

        #region slots game logic vars

        /// <summary>
        /// Nudges left in this round, reset from CoreSlotsSettings.NudgesPerSpin on entry. Every
        /// nudge click needs it to be above zero.
        /// </summary>
        private int _nudges = 2;
        private bool _inBombBoost = false;
        /// <summary>
        /// Records which reels were nudged: row 0 for upward (top) presses, row 1 for downward
        /// (bottom) presses, indexed by reel ID. Each row holds three entries, so reel IDs must be
        /// 0 to 2. Both rows go to View.EnableNudgeVisuals on exit.
        /// </summary>
        private bool[][] NudgeIDsUsed = new bool[][] 
            {
                new bool[ 3],
                new bool[ 3],
            };

        /// <summary>
        /// Set while a mini-game is open so that Update stops advancing the countdown.
        /// </summary>
        bool m_inMinigame = false;

        #endregion

        public override void OnEnterState() 
        {
            base.OnEnterState();
            // Cleared so that an alarm from a previous round is not treated as already playing.
            AlarmSource = null;

            m_inMinigame = false;

            RaiseReelPressSignal.AddListener(OnTopOfReelClicked);
            LowerReelPressSignal.AddListener(OnBottomOfReelClicked);
            // Every reel reports its shifts to OnCheckIfWon, so each nudge is followed by a check
            // for a match or for exhausted nudges. Missing reel slots are skipped, here and in
            // OnExitState alike.
            for (var i = 0; i < ReelManager.Slots.Count; ++i)
            {
                var reelSlot = ReelManager.GetReelSlot(i);
                if (!reelSlot) { continue; }
                reelSlot.AddOnShift(OnCheckIfWon);
            }

            UseBoostSignal.AddListener(RequestUseBoost);
            SymbolClickedSignal.AddListener(OnSymbolClicked);
            ExitMiniGameSignal.AddListener(OnExitMiniGame);

            _nudges = CoreSlotsSettings.NudgesPerSpin;
            // The arrays are reused across rounds, so every flag is cleared rather than
            // reallocated.
            for(int r = 0; r < 2; r++)
            {
                for (int i = 0; i < 3; ++i)
                { NudgeIDsUsed[r][i] = false; }
            }
            View.timerAnimator.speed = 1.0f;
            // Restarts the countdown that Update derives from stateDuration.
            stateDuration = 0.0f;
            View.NudgeView.NudgeCounterUI.SetTargetValue(_nudges);
            View.EnableNudgeVisuals(true);
        }

        public override void Update()
        {
            base.Update();

            // During a bomb boost or a mini-game the countdown is frozen: stateDuration does not
            // advance and the timer UI is left unchanged.
            if (_inBombBoost)
            { return; }

            if (m_inMinigame)
            { return; }

            stateDuration += Time.deltaTime;

            // Whole seconds left, with one extra second added and never below zero. For example,
            // with TimeForNudges 10 and 3.4 seconds elapsed, 10 + 1 - 3.4 = 7.6 truncates to 7.
            // The skill score is 100 once the time left reaches TimeFor100TimerScore and scales
            // down below that with integer division: with TimeFor100TimerScore 5, 3 seconds left
            // gives 3 * 100 / 5 = 60.
            var calculatedTime = (int) Mathf.Max(0f, CoreSlotsSettings.TimeForNudges + 1 - stateDuration);
            var skillBasedScore = calculatedTime < CoreSlotsSettings.TimeFor100TimerScore
                                    ? calculatedTime * 100 / CoreSlotsSettings.TimeFor100TimerScore
                                    : 100;
            View.TimerUI.SetCurrentValue(calculatedTime);
            View.SkillBasedInfoView.ReceiveNewTimerScore(skillBasedScore);

            // At zero the alarm stops. Between one and five seconds the value is set as an
            // animated target and the alarm starts once. Above five seconds the display is simply
            // snapped to the value.
            if (calculatedTime <= 0)
            {
                View.TimerUI.SetTargetValue(calculatedTime);

                if (AlarmSource)
                { AlarmSource.Stop(); }
            }
            else if (calculatedTime <= 5)
            {
                View.TimerUI.SetTargetValue(calculatedTime);

                if (!AlarmSource)
                { AlarmSource = AudioService.PlayPooledClip("Music", "ALARM"); }
            }
            else
            {
                View.TimerUI.SetCurrentValue(calculatedTime);
            }
        }

        /// <summary>
        /// Ignored during a bomb boost, so the round cannot end before the bombed symbol resolves.
        /// Otherwise the round ends as if the player stood.
        /// </summary>
        public override void ChangeGameState()
        {
            if (_inBombBoost)
            { return; }

            Stand();
        }

        public override void OnExitState()
        {
            if (AlarmSource)
            { AlarmSource.Stop(); }

            m_inMinigame = false;

            // Credits won this round; stays 0 when Rewards has no CREDITS entry.
            var totalPayout = 0;
            Rewards.TryGetValue(PayoutTypes.CREDITS, out totalPayout);

            View.SpinButtonText.text = "SPIN";
            View.ButtonPulseAnimation.Play();

            View.EnableNudgeVisuals(	NudgeIDsUsed[0],
                                        NudgeIDsUsed[1]);

            // CalculateGameModeBonuses may scale Winnings and add bonuses, using stateDuration as
            // the time taken. BiggestWin is then updated from the adjusted amount.
            var resultsData = new SpinResultsData
                                {
                                    Bet 			= CasinoHouse.TotalBet,
                                    CurrentCurrency = GameMode.Currency,
                                    Winnings	 	= totalPayout,
                                    TopBonusAmount	= 0,
                                    BestWin			= false,
                                    rewards 		= Rewards,
                                };

            GameMode.CalculateGameModeBonuses(resultsData, stateDuration);

            CoreSlotsSettings.BiggestWin = Mathf.Max(
                    CoreSlotsSettings.BiggestWin,
                    (int) resultsData.Winnings);

            SplashScreenServicer.DisplayFlaggedScreens();

            // Removes exactly the handlers added in OnEnterState, so the next entry does not
            // register them twice.
            RaiseReelPressSignal.RemoveListener(OnTopOfReelClicked);
            LowerReelPressSignal.RemoveListener(OnBottomOfReelClicked);
            for (var i = 0; i < ReelManager.Slots.Count; ++i)
            {
                var reelSlot = ReelManager.GetReelSlot(i);
                if (!reelSlot) { continue; }
                reelSlot.RemoveOnShift(OnCheckIfWon);
            }
            SymbolClickedSignal.RemoveListener(OnSymbolClicked);
            UseBoostSignal.RemoveListener(RequestUseBoost);
            ExitMiniGameSignal.RemoveListener(OnExitMiniGame);
            base.OnExitState();
        }

        #region Input

        /// <summary>
        /// Spends a nudge to shift the reel up and does nothing when none remain. The shift reaches
        /// OnCheckIfWon through the listener added in OnEnterState, which may end the round.
        /// </summary>
        void OnTopOfReelClicked(int reelID)
        {
            if (_nudges > 0)
            {
                --_nudges;
                NudgeIDsUsed[0][reelID] = true;
                var reelSlot = ReelManager.GetReelSlot(reelID);
                if (reelSlot)
                { reelSlot.Shift(ShiftDirection.Up, 0.15f); }

                View.ScreenShakeAnimation.Play();
                View.NudgeView.NudgeCounterUI.SetTargetValue(_nudges);
                AudioService.PlayPooledClip(
                        "Noise",
                        "REELS_NUDGE");
            }
        }

        /// <summary>
        /// Mirror of OnTopOfReelClicked for downward shifts, recorded in row 1 of NudgeIDsUsed.
        /// </summary>
        void OnBottomOfReelClicked(int reelID)
        {
            if (_nudges > 0)
            {
                --_nudges;
                NudgeIDsUsed[1][reelID] = true;
                var reelSlot = ReelManager.GetReelSlot(reelID);
                if (reelSlot)
                { reelSlot.Shift(ShiftDirection.Down, 0.15f); }

                View.NudgeView.NudgeCounterUI.SetTargetValue(_nudges);
                View.ScreenShakeAnimation.Play();
                AudioService.PlayPooledClip(
                        "Noise",
                        "REELS_NUDGE");
            }
        }

        /// <summary>
        /// Symbol clicks matter only during a bomb boost. The clicked symbol's id is bombed. When
        /// that completes, the timer, the nudge visuals and the spin button are restored and the
        /// boost flag is cleared, which lets the countdown resume.
        /// </summary>
        void OnSymbolClicked(SymbolView symbolView)
        {
            var id = symbolView.SymbolData.id;

            if (_inBombBoost)
            { ReelManager.BombSymbolId(id).Then(() => 
                                                {   
                                                    View.timerAnimator.speed = 1.0f;
                                                    View.EnableNudgeVisuals(true);
                                                    View.btnSpin.interactable = true;
                                                    _inBombBoost = false; }
                                                );
            }
        }

        #endregion

        /// <summary>
        /// Runs after every reel shift. The round ends when no nudges are left or the selected
        /// payline already matches. Nothing happens while a bomb boost is active.
        /// </summary>
        protected virtual void OnCheckIfWon()
        {
            if (_inBombBoost)
            { return; }

            var canStand = _nudges < 1;
            canStand |= ReelJudge.HasMatch(ReelManager, CasinoHouse.LineIndex, false);

            if (canStand)
            { Stand(); }
        }

        /// <summary>
        /// Only boost ID 1 is the bomb; any other ID just pushes player data to the server. With no
        /// bomb boosts in stock, the shop opens instead.
        /// </summary>
        void RequestUseBoost(int boostID)
        {
            if (boostID != 1)
            {
                GameMode.UpdatePlayerDataOnServer();
                return;
            }
            
            // Check if we have the correct amount of boosts
            int numBoosts = Mediator.GetNumBoost("bomb_boost");

            if (numBoosts < 1) // We don't have any bombs
            { View.OnButtonShop(); }
            else // Let the bombs fly!
            {
                // Freezes the timer animation and the spin button and sets _inBombBoost. That flag
                // stops Update, standing and win checks until OnSymbolClicked finishes the bomb.
                // The boost is consumed and synced to the server straight away.
                View.timerAnimator.speed = 0;
                View.btnSpin.interactable = false;
                SplashScreenServicer.Display(BombBoostActivatedMessage);
                View.EnableNudgeVisuals(false);
                _inBombBoost = true;
                Mediator.ConsumeBoost("bomb_boost");
                GameMode.UpdatePlayerDataOnServer();
            }
        }

        /// <summary>
        /// Notifies the game mode first, then checks whether the round won a mini-game. If it did,
        /// the alarm and timer stop and m_inMinigame is set. If no mini-game can be opened, an exit
        /// with an empty model is dispatched so that OnExitMiniGame still advances the state.
        /// Without a mini-game reward the state advances directly.
        /// </summary>
        void Stand()
        {
            GameMode.OnSlotsStand();

            var possibleReward = 0;
            Rewards.TryGetValue(PayoutTypes.MINI_GAMES, out possibleReward);
            if (possibleReward > 0)
            {
                View.EnableNudgeVisuals(false);

                m_inMinigame = true;
                if (AlarmSource)
                { AlarmSource.Stop(); }

                View.timerAnimator.speed = 0;

                if (!MiniGamesManager.TryOpenRandomMinigame())
                { ExitMiniGameSignal.Dispatch(new MiniGameEndModel(null)); }
            }
            else
            { InternalChangeState.Invoke(OnNextGameState); }
        }

        /// <summary>
        /// Handles the end of a mini-game, including the empty model sent by Stand. A "coins"
        /// reward is added to the current mode's currency. Any other reward type is granted as a
        /// boost under that name. The scene music is restored before the state changes.
        /// </summary>
        void OnExitMiniGame(MiniGameEndModel miniGameEndModel)
        {
            SplashScreenServicer.CloseAll();

            if (miniGameEndModel != null)
            {
                var rewardType = miniGameEndModel.MiniGameRewardBucket;
                if (rewardType != null)
                {
                    switch (rewardType.RewardType)
                    {
                        case "coins":
                            CurrentMode.Currency += rewardType.RewardAmount;
                            break;
                        default:
                            Mediator.AddBoost(rewardType.RewardType, "Reward for winning Minigame", rewardType.RewardAmount);
                            break;
                    }
                }
            }

            AudioService.PlayStaticClip("Music", View.SceneMusicName);

            InternalChangeState.Invoke(OnNextGameState);

            View.UpdateUI();
        }
    }
}
