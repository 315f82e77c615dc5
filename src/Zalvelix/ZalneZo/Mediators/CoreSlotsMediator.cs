/*
 * Runs the slot machine scene: on register it hands the shared settings to the house, judge,
 * dealer and reel manager, subscribes to button, signal and house events, builds the game modes
 * and a four-state loop, and resolves the "OnCoreSlotsLoaded" promise if one is stored. Each frame
 * Update forwards to the current mode and then to the current state. State changes go through
 * SetGameState, which exits the old state, moves the InternalChangeState listener to the new
 * state, enters it and broadcasts its ID. Bet and payline changes clamp or set CasinoHouse
 * indexes, rebuild the reel decks when the payline changes, and refresh the view. OnRemove undoes
 * the subscriptions, exits the current state and mode, and resets the promise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Zalvelix.AudioServices;
using Zalvelix.Extensions.ResettablePromise;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Models;
using Zalvelix.ZalneZo.SceneServicies;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using Obvelor;
using RSG;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using ValraRia.Attributes;

namespace Zalvelix.ZalneZo.Mediators
{
	public class CoreSlotsMediator : Mediator
	{	
        /// <summary>
        /// Backing field of CurrentMode; SetGameMode compares against it to skip re-entering the
        /// mode that is already active.
        /// </summary>
        [SerializeField]
        public SlotGameMode m_currentMode;
        
        [SerializeField]
        private SlotGameState m_currentState;
        
        public static int    StateHash            = Animator.StringToHash("State");
        /// <summary>
        /// Animator trigger hash for "StartTimer", computed once and used by OnStartupFinished;
        /// Hash_triggerStartTimer exposes it.
        /// </summary>
        private static readonly int hash_triggerStartTimer = Animator.StringToHash("StartTimer");
        
        //Managed
        [SerializeField]
        [ReadOnly]
        private List<string> _windowNamesOfMiniGames = new List<string>();
        
        /// <summary>
        /// Filled by SetUpGameStates with keys 0 to 3. OnChangeGameState looks a state up here by
        /// its StateID, so a state is reachable that way only if its StateID equals its key.
        /// </summary>
        private Dictionary<int, SlotGameState>  m_gameStates;
        /// <summary>
        /// Keyed "Standard" and "Tournament"; OnLevelChange writes into the "Standard" entry
        /// directly, whatever mode is current.
        /// </summary>
        private Dictionary<string, SlotGameMode> m_gameModes; 

        private string _miniGameName = string.Empty;

        [Inject]
        public IInjectionBinder InjectionBinder{get;set;}
        
        [Inject]
        public CoreSlotsView View{get;set;}
        
        [Inject]
        public CoreSlotsSettings CoreSlotsSettings { get;set; }
        
        [Inject]
        public IUtilityService Utilites { get; set; }
        
        [Inject]
        public MainButtonPressSignal MainButtonPressSignal{get;set;}
        
        [Inject]
        public PayoutGroupPressSignal PayoutGroupPressSignal{get;set;}

        [Inject]
        public UpdateUserDataSignal UpdateUserDataSignal{get;set;}

        [Inject]
        public StartupFinishedSignal StartupFinishedSignal{get;set;}   
        
        [Inject]
        public GameStateChangeSignal GameStateChangeSignal{get;set;}
        
        [Inject]
        public ShowWindowSignal ShowWindowSignal{get;set;}
        
        [Inject]
        public HideWindowSignal HideWindowSignal{get;set;} 
        
        [Inject]
        public OnLevelChangeSignal OnLevelChangeSignal{get;set;}
        
        [Inject]
        public GetUserInventorySignal GetUserInventorySignal{get;set;}  
        
        [Inject]
        public GetUserInventoryResponseSignal GetUserInventoryResponseSignal{get;set;}
        
        [Inject]
        public ConsumeItemSignal ConsumeItemSignal{get;set;}   

        [Inject]
        public ToggleLineSlideMenuSignal ToggleLineSlideMenuSignal { get; set; }
        
        [Inject]
        public SelectPaylineSignal SelectPaylineSignal { get; set; }
        
        [Inject]
        public UpdatePaylineSignal UpdatePaylineSignal { get; set; }
        
        [Inject]
        public ToggleBetSlideMenuSignal ToggleBetSlideMenuSignal { get; set; }
        
        [Inject]
        public SelectBetSignal SelectBetSignal { get; set; }
        
        [Inject]
        public UpdateBetSignal UpdateBetSignal { get; set; }
        
        [Inject]
        public AudioService AudioService { get; set; }
        
        [Inject]
        public PlayFabDataStore PlayFabDataStore { get; set;}
        
        [Inject]
        public SlotGameTheme Theme{get;set;}
        
        [Inject]
        public AccountService AccountService { get; set; }
        
        [Inject]
        public ResettablePromiseDictionary ResettablePromiseDictionary { get; set;}
        
        [Inject]
        public UserVirtualGoodGrantedSignal UserVirtualGoodGrantedSignal { get; set; }
        
        [Inject]
        public VirtualCurrencyChangedSignal VirtualCurrencyChangedSignal { get; set; }
        
        [Inject("NewLevelMessage")]
        public SplashScreenData NewLevelMessage{get;set;}
        
        [Inject]
        public CasinoHouse CasinoHouse { get; set; }
        
        [Inject]
        public ReelJudge ReelJudge { get; set; }
        
        [Inject]
        public ReelDealer ReelDealer { get; set; }
        
        [Inject]
        public ReelManager ReelManager { get; set; }
        
        [Inject]
        public SplashScreenServicer SplashScreenServicer { get; set; }
        
        public int Hash_triggerStartTimer => hash_triggerStartTimer;
        
        public SlotGameState CurrentState
        {
            get { return m_currentState; }
            private set { m_currentState = value; }
        }
        
        public SlotGameMode CurrentMode
        {
            get { return m_currentMode; }
            private set { m_currentMode = value; }
        }

        /// <summary>
        /// Modes are set up before states, so CurrentMode is already set when the ready-to-spin
        /// state's OnEnterState runs. The promise is resolved last, after all listeners and both
        /// maps exist.
        /// </summary>
        public override void OnRegister ()
		{
            // The machine's parts take the settings before the Standard mode builds the deck from them.
            CasinoHouse.SetSlotSettings(CoreSlotsSettings);
            ReelJudge.SetSlotSettings(CoreSlotsSettings);
            ReelDealer.SetSlotSettings(CoreSlotsSettings);
            ReelManager.SetSlotSettings(CoreSlotsSettings);
            View.CasinoHouse = CasinoHouse;
            View.AudioService = AudioService;
            AudioService.PlayStaticClip("Music", View.SceneMusicName);
            // Payline and bet changes both rewrite the text of every payout group.
            CasinoHouse.OnPaylineChanged.AddListener(UpdatePayoutText);
            CasinoHouse.OnBetChanged.AddListener(UpdatePayoutText);
			MainButtonPressSignal.AddListener(OnClickChangeState );
            StartupFinishedSignal.AddListener(OnStartupFinished);
            OnLevelChangeSignal.AddListener(OnLevelChange);

            PayoutGroupPressSignal.AddListener(ChangeActivationOfPayoutGroup);
            // AddOnce means only the first inventory response after registration reaches this
            // handler; OnRemove still removes it in case no response came.
            GetUserInventoryResponseSignal.AddOnce(OnGetUserInventoryResponseSignal);
            View.btnLines.onClick.AddListener(OnLinePress);
            SelectPaylineSignal.AddListener(SetLineNumTo);
            View.btnBet.onClick.AddListener(OnBetPress);
            SelectBetSignal.AddListener(SetBetTo);
            UpdatePaylineSignal.AddListener(UpdatePayline);
            UpdateBetSignal.AddListener(UpdateBet);
            VirtualCurrencyChangedSignal.AddListener(OnVirtualCurrencyChanged);
    
            // A second payline listener, so payouts are recomputed after the payout text is
            // refreshed on every payline change.
            CasinoHouse.OnPaylineChanged.AddListener(ReelJudge.GeneratePayouts);

            SetUpGameModes();
            SetUpGameStates();

            // With no promise stored under this key nothing is resolved and registration goes on
            // as normal.
            if (ResettablePromiseDictionary.TryGetValue("OnCoreSlotsLoaded", out ResettablePromise resettablePromise))
            {
                resettablePromise.Promise.Resolve();
            }
            
			base.OnRegister ();         
        }
        
        public override void OnRemove ()
        {
            MainButtonPressSignal.RemoveListener(OnClickChangeState);

            StartupFinishedSignal.RemoveListener(OnStartupFinished);
            OnLevelChangeSignal.RemoveListener(OnLevelChange);

            PayoutGroupPressSignal.RemoveListener(ChangeActivationOfPayoutGroup);
            GetUserInventoryResponseSignal.RemoveListener(OnGetUserInventoryResponseSignal);
            // OnStartupFinished adds a one-shot listener that may still be pending when the
            // mediator is removed.
            GetUserInventoryResponseSignal.RemoveListener(WaitOnLoadingAssets);
            View.btnLines.onClick.RemoveListener(OnLinePress);
            SelectPaylineSignal.RemoveListener(SetLineNumTo);
            View.btnBet.onClick.RemoveListener(OnBetPress);
            SelectBetSignal.RemoveListener(SetBetTo);
            UpdatePaylineSignal.RemoveListener(UpdatePayline);
            UpdateBetSignal.RemoveListener(UpdateBet);
            VirtualCurrencyChangedSignal.RemoveListener(OnVirtualCurrencyChanged);
            CasinoHouse.OnPaylineChanged.RemoveListener(ReelJudge.GeneratePayouts);
            
            // The state and mode fields are left set after their exit calls; only their own
            // cleanup runs here.
            if (CurrentState != null)
            {
                CurrentState.OnExitState();
            }
           
            if (CurrentMode != null)
            {
                CurrentMode.OnExitGameMode();
            }
            
            CasinoHouse.OnPaylineChanged.RemoveListener(UpdatePayoutText);
            CasinoHouse.OnBetChanged.RemoveListener(UpdatePayoutText);

            // Matches the Resolve in OnRegister, returning the stored promise to its reset state.
            if (ResettablePromiseDictionary.TryGetValue("OnCoreSlotsLoaded", out ResettablePromise resettablePromise))
            {
                resettablePromise.Reset();
            }

            base.OnRemove ();
        }
        
        private void OnStartupFinished()
        {
            View.ButtonPulseAnimation.Play();
            
            GeneratePayouts();
            
            View.EnableNudgeVisuals(false);

            // Speed 0 freezes the animator, so the StartTimer trigger is set but the timer does
            // not advance until something sets a nonzero speed.
            View.timerAnimator.speed = 0f;
            View.timerAnimator.SetTrigger(hash_triggerStartTimer);
            
            View.SkillBasedInfoView.SetStartingScores(CoreSlotsSettings.Scores, CoreSlotsSettings.ScoreWasPartOfWin);
            
            // Subscribed before the request at the end of this method, so a response raised during
            // the dispatch is not missed.
            GetUserInventoryResponseSignal.AddOnce(WaitOnLoadingAssets);
            
            CasinoHouse.Reset();
            
            GetUserInventorySignal.Dispatch(new GetUserInventoryRequest());
        }

        /// <summary>
        /// from the user inventory result we'll know now the number of boosts
        /// since we know the number of boost we know what multi boost value to display
        /// now we'll update the ui based on where we are in the game.
        /// </summary>
        private void WaitOnLoadingAssets(GetUserInventoryResult result)
        {
            // The UI update waits for the asset promise; a rejection is logged through
            // Debug.LogException and Done ends the chain.
            var waitTillAssetRetrieved = Utilites.WaitOnLoadingAssets();
            waitTillAssetRetrieved.Then(() =>
                {
                    View.UpdateUI(CoreSlotsSettings);
                    
                    int numMultiBoosts  = GetNumBoost("multi_boost");
                    int numBombBoosts   = GetNumBoost("bomb_boost");
                    
                    // Enabled only when the current mode's multiplier is exactly 1 and at least
                    // one multi_boost use remains; a multiplier of 2, or 0 boosts, disables it.
                    View.BoostView.SingleMultiButton.interactable = (CurrentMode.RewardMultiplier == 1 && numMultiBoosts > 0);
                    View.BoostView.MultiBoostUI.SetTargetValue(numMultiBoosts);
                    View.BoostView.BombBoostUI.SetTargetValue(numBombBoosts);
                })
                .Catch(Debug.LogException)
                .Done();
        }
        
        /// <summary>
        /// Pairs view index i with settings PayoutGroups[i], so the settings list must be at least
        /// as long as the view array. maxActivePayoutGroup ends as the highest index whose rewards
        /// are active, or 0 if none are; with groups 0 and 2 active it is 2, which is then passed
        /// to ChangeActivationOfPayoutGroup.
        /// </summary>
        public void GeneratePayouts()
        {
            int maxActivePayoutGroup = 0;
            for (var i = 0; i < View.PayoutGroupViews.Length; i++)
            {
                var payoutGroupView = View.PayoutGroupViews[i];
                var payoutGroup     = CoreSlotsSettings.PayoutGroups[i];

                payoutGroupView.Utilites = Utilites;
                payoutGroupView.CoreSlotsSettings = CoreSlotsSettings;
                
                payoutGroupView.GeneratePayouts(i);
                
                if (payoutGroup.RewardsActive)
                {
                    maxActivePayoutGroup = Mathf.Max(maxActivePayoutGroup, i);
                }
            }
            ChangeActivationOfPayoutGroup(maxActivePayoutGroup);
        }
       
        public void Update()
        {
            // The mode updates before the state on each frame.
            if (CurrentMode != null)
            {
                CurrentMode.Update();
            }
            
            if (CurrentState != null)
            {
                CurrentState.Update();
            }
        }

        private void OnVirtualCurrencyChanged()
        {
            int tokens = 0;
            // When "CD" is missing, TryGetValue leaves tokens at 0, so the gold display shows 0.
            PlayFabDataStore.VirtualCurrency.TryGetValue("CD", out tokens);
            View.GoldUI.SetTargetValue(tokens);
            View.UpdateUI(CoreSlotsSettings);
        }

        [Obsolete("Only used by a Testing Mediator, Not to be used in a Release build")]
        public void ToggleActivationOfMiniGame(string miniName)
        {
            if (_windowNamesOfMiniGames.Contains(miniName))
            {
                _windowNamesOfMiniGames.Remove(miniName);
            }
            else
            {
                _windowNamesOfMiniGames.Add(miniName);
            }
        }
        
        public void UpdatePayoutText(CasinoHouse house)
        {
            for (var i = 0; i < View.PayoutGroupViews.Length; i++)
            {
                PayoutGroupView payoutGroupView = View.PayoutGroupViews[i];
                // Each group gets the house's Line value together with its own index.
                payoutGroupView.UpdatePayoutText(house.Line, i);
            }
        }
        
        /// <summary>
        /// A requested ID at or below the switch's current index is lowered by one, then clamped to
        /// the range 0 to Group.Count. With the switch at 2, a request for 2 gives 1, a request for
        /// 3 stays 3, and a request for 0 with the switch at 0 gives -1, clamped to 0. Groups 1 and
        /// up are switched on when their index is at most the result; group 0 is never toggled
        /// here. Payouts and the base bet cost are recomputed after the selection changes.
        /// </summary>
        public void ChangeActivationOfPayoutGroup(int payoutGroupID)
        {
            int index = View.PayoutGroupSwitch.CurrentIndex;
            payoutGroupID = (payoutGroupID <= index) ? payoutGroupID - 1 : payoutGroupID;
            payoutGroupID = Mathf.Clamp(payoutGroupID, 0, View.PayoutGroupSwitch.Group.Count);
            
            for (int i = 1; i < CoreSlotsSettings.PayoutGroups.Count; i++)
            {
                View.PayoutGroupViews[i].TogglePayout(i <= payoutGroupID);
            }
            
            View.PayoutGroupSwitch.Select(payoutGroupID);
            ReelJudge.GeneratePayouts(CasinoHouse);
            CasinoHouse.CalculateBaseBetCost(CoreSlotsSettings);
            View.UpdateUI();
        }
        
        public void OnBetPress()
        {
            ToggleBetSlideMenuSignal.Dispatch();
        }
        
        public void OnLinePress()
        {
            ToggleLineSlideMenuSignal.Dispatch();
        }
        
        public void UpdateBet(bool increase)
        {
            // The value is the candidate new index; clamping keeps it in 0 to MaxBetIndex, so
            // decreasing from 0 gives -1 and stays at 0. The sound plays even when the clamp
            // leaves the index unchanged.
            int velocity = CasinoHouse.BetIndex + (increase ? +1 : -1);
            AudioService.PlayPooledClip("Noise", "BUTTON_PRESS");
            CasinoHouse.BetIndex = Mathf.Clamp(velocity, 0, CasinoHouse.MaxBetIndex);
            View.UpdateUI();
        }
        
        public void UpdatePayline(bool increase)
        {
            int newLineIndex = CasinoHouse.LineIndex + (increase ? +1 : -1);
            CasinoHouse.LineIndex = Mathf.Clamp(newLineIndex, 0, CasinoHouse.MaxLineIndex);
            View.OnGeneralButtonPress();
            // The base cost is recalculated for the new line count, and BetIndex then returns to
            // 0, which SetLineNumTo does not do.
            CasinoHouse.CalculateBaseBetCost(CoreSlotsSettings);
            CasinoHouse.BetIndex  = 0;
            
            // Settings take the new index before GetReelSizes is called, so the reel sizes are
            // read after the change and the new deck is built from them.
            CoreSlotsSettings.PaylineIndex = CasinoHouse.LineIndex;
            int[] reelSizes = CoreSlotsSettings.GetReelSizes();
            int[][] newReelSymbols = ReelDealer.BuildDeck(reelSizes);
            ReelManager.SetReelSymbols(newReelSymbols);
            
            View.PaylinesSwitch.Select(CasinoHouse.LineIndex);
            View.UpdateUI();
        }
        
        public void SetBetTo(int betSetTo)
        {
            // Stored without clamping, so the caller must pass an index within 0 to MaxBetIndex, a
            // range UpdateBet enforces for its own input.
            CasinoHouse.BetIndex = betSetTo;
            AudioService.PlayPooledClip("Noise", "BUTTON_PRESS");
            View.UpdateUI();
        }
        
        public void SetLineNumTo(int paylineIndex)
        {
            // Selecting the current payline returns early, with no sound, no deck rebuild and no
            // UI refresh.
            if (CasinoHouse.LineIndex == paylineIndex)
            {
                return;
            }
            
            CasinoHouse.LineIndex = paylineIndex;
            View.OnGeneralButtonPress();
            // The same rebuild as UpdatePayline, but BetIndex is kept and the payout text is
            // refreshed explicitly at the end.
            CasinoHouse.CalculateBaseBetCost(CoreSlotsSettings);
            
            CoreSlotsSettings.PaylineIndex = CasinoHouse.LineIndex;
            int[] reelSizes = CoreSlotsSettings.GetReelSizes();
            int[][] newReelSymbols = ReelDealer.BuildDeck(reelSizes);
            ReelManager.SetReelSymbols(newReelSymbols);
            
            View.PaylinesSwitch.Select(CasinoHouse.LineIndex);
            View.UpdateUI();
            UpdatePayoutText(CasinoHouse);
        }
        
        public void OnGetUserInventoryResponseSignal(GetUserInventoryResult getUserInventoryResult)
        {
            View.UpdateUI(CoreSlotsSettings);
        }
        
        /// <summary>
        /// Returns the remaining uses of the inventory item stored under boostID, or 0 when the
        /// item is missing or has no RemainingUses value.
        /// </summary>
        public int GetNumBoost(string boostID)
        {
            ItemInstance boostInstance = null;
            
            PlayFabDataStore.UserInventory.TryGetValue(boostID, out boostInstance);
            if (boostInstance != null)
            {
                if (boostInstance.RemainingUses.HasValue)
                {
                    return boostInstance.RemainingUses.Value;
                }
            }
            
            return 0;
        }

        public void AddBoost(string boostID, string annotation, int amount)
        {
            // Zero or negative amounts become 0 and return early. An amount of 3 builds an array
            // of three copies of boostID, granted in one call with "Boosts" as the first argument.
            int boostAmount = Mathf.RoundToInt(Mathf.Max(0, amount));
            if (boostAmount < 1)
            {
                return;
            }
            
            List<string> boostIDs = new List<string>(boostAmount);
            for (int index = 0; index < boostAmount; index++)
            {
                boostIDs.Add(boostID);
            }
            AccountService.GrantVirtualGood("Boosts", annotation, boostIDs.ToArray());
        }
        
        public void ConsumeBoost(string boostID)
        {
            ItemInstance boostInstance = null;
            PlayFabDataStore.UserInventory.TryGetValue(boostID, out boostInstance);
            if (boostInstance != null)
            {
                // A null RemainingUses makes this comparison false, so such items are never
                // consumed here. Only one use is requested, and the local count is not changed by
                // this method.
                if (boostInstance.RemainingUses > 0)
                {
                    var consumeItemRequest = new ConsumeItemRequest();
                    consumeItemRequest.ConsumeCount = 1;
                    consumeItemRequest.ItemInstanceId = boostInstance.ItemInstanceId;
                    
                    ConsumeItemSignal.Dispatch(consumeItemRequest);
                }
            }
        }
        
        private void OnLevelChange(bool loginBonus, int newLevel, LoginBonusResult rewardForLevelingUp)
        {
            // The available line limit comes from the payline index: index 2 gives 2 * 2 + 1 = 5.
            // The house is given the settings again so the new bet and line limits reach it.
            CoreSlotsSettings.MaxAvailableLine = (rewardForLevelingUp.CurrentPayLineIndex * 2) + 1;
            CoreSlotsSettings.MaxAvailableBet =  rewardForLevelingUp.MaxBetIndex.index;

            CasinoHouse.SetSlotSettings(CoreSlotsSettings);
            
            // Because MaxAvailableLine is 2k + 1, it equals k only when k is -1, so for any other
            // payline index this test reduces to HasLeveled.
            if (rewardForLevelingUp.HasLeveled && CoreSlotsSettings.MaxAvailableLine != rewardForLevelingUp.CurrentPayLineIndex)
            {
                NewLevelMessage.Show = true;
            }

            if (loginBonus)
            {
                // The login bonus amount goes into the Standard mode even when another mode is
                // current.
                m_gameModes["Standard"].Currency = rewardForLevelingUp.CurrencyAmount;
            }
            
            // The window that is shown is the one named after this mediator's game object.
            ShowWindowSignal.Dispatch(gameObject.name);
            View.UpdateUI(CoreSlotsSettings);
        }
        
        #region GameState
        
        /// <summary>
        /// States advance from ready to spinning to nudge and back to ready, and every failure
        /// returns to ready. The review state is reached only through the ready state's
        /// ShowReviewGameState and always leads back to ready. Each state gets injected
        /// dependencies, then the shared view and this mediator.
        /// </summary>
        private void SetUpGameStates()
        {
            var readyToSpinGameState = new ReadyToSpinGameState();
            var spinningGameState    = new SpinningGameState();
            var nudgeReelsGameState  = new NudgeReelsGameState();
            var showReview           = new ShowBestNudgeGameState();

            readyToSpinGameState.OnNextGameState = spinningGameState;
            spinningGameState.OnNextGameState    = nudgeReelsGameState;
            nudgeReelsGameState.OnNextGameState  = readyToSpinGameState;
            showReview.OnNextGameState = readyToSpinGameState;
            
            readyToSpinGameState.OnFailedGameState = readyToSpinGameState;
            spinningGameState.OnFailedGameState    = readyToSpinGameState;
            nudgeReelsGameState.OnFailedGameState  = readyToSpinGameState;
            showReview.OnFailedGameState = readyToSpinGameState;

            readyToSpinGameState.ShowReviewGameState = showReview;
            
            m_gameStates = new Dictionary<int, SlotGameState>()
            {
                {0, readyToSpinGameState},
                {1, spinningGameState},
                {2, nudgeReelsGameState},
                { 3, showReview }
            };

            foreach (var pair in m_gameStates)
            {
                var gameState = pair.Value;
                    
                InjectionBinder.Injector.Inject(gameState);

                gameState.View     = View;
                gameState.Mediator = this;
            }

            // If the ready state's static ID is not one of the keys 0 to 3, SetGameState returns
            // and no state becomes active.
            SetGameState(ReadyToSpinGameState.StaticStateID);
        }
        
        /// <summary>
        /// The main button does not pick a state; the current state decides, in ChangeGameState,
        /// whether and where to move.
        /// </summary>
        private void OnClickChangeState()
        {
            if (CurrentState != null)
            {
                CurrentState.ChangeGameState();
            }
        }
        
        /// <summary>
        /// Raised by the current state's InternalChangeState; a null target is ignored.
        /// </summary>
        private void OnChangeGameState(SlotGameState newTargetState)
        {
            if (newTargetState != null)
            {
                SetGameState(newTargetState.StateID);
            }
        }
       
        public void SetGameState(int stateID)
        {
            SlotGameState targetGameState;

            // An unknown ID or the state that is already current is a no-op, so a state is never
            // exited and re-entered in place.
            if (!m_gameStates.TryGetValue(stateID, out targetGameState))
            {
                return;
            }
            
            if (CurrentState == targetGameState)
            {
                return;
            }
            
            if (CurrentState != null)
            {
                CurrentState.OnExitState();
                // The old state is exited before its listener is removed, so a change it raises
                // during OnExitState still reaches OnChangeGameState.
                CurrentState.InternalChangeState.RemoveListener(OnChangeGameState);
            }

            CurrentState = targetGameState;

            if (CurrentState != null)
            {
                CurrentState.OnEnterState();
                // The listener is added after OnEnterState, so a change the new state raises while
                // entering is not heard here.
                CurrentState.InternalChangeState.AddListener(OnChangeGameState);
                
                GameStateChangeSignal.Dispatch(CurrentState.StateID);

                // Unity's object truth test skips the switch when it is unassigned or destroyed.
                if (View.SpinButtonSwitch)
                {
                    View.SpinButtonSwitch.Select(CurrentState.StateID);
                }
            }
        }

        #endregion
        #region GameMode
        
        public bool LastSpinWasFree { get; set; }
        
        private void SetUpGameModes()
        {
            // Modes receive this mediator and the view before injection, the reverse of the order
            // used for states.
            var standardGameMode = new StandardGameMode() { Mediator = this, View = View };
            var tournamentGameMode = new TournamentGameMode() { Mediator = this, View = View };

            m_gameModes = new Dictionary<string, SlotGameMode>()
            {
                {"Standard", standardGameMode},
                {"Tournament", tournamentGameMode},
            };
            
            foreach (var pair in m_gameModes)
            {
                var gameMode = pair.Value;
                    
                InjectionBinder.Injector.Inject(gameMode);
            }
            
            // The serialized debug field starts out holding a blank mode that was never entered.
            CurrentMode = null;
            SetGameMode("Standard");
        }
        
        public void SetGameMode(string mode, int addedCurrency = 0)
        {
            SlotGameMode targetGameState;

            if (!m_gameModes.TryGetValue(mode, out targetGameState))
            {
                return;
            }
            
            if (CurrentMode == targetGameState)
            {
                return;
            }
            
            if (CurrentMode != null)
            {
                CurrentMode.OnExitGameMode();
            }

            CurrentMode = targetGameState;

            if (CurrentMode != null)
            {
                // BonusCurrency is set before OnEnterGameMode so entry can read it; a request for
                // the mode that is already current returns earlier and leaves BonusCurrency
                // unchanged.
                CurrentMode.BonusCurrency = addedCurrency;
                CurrentMode.OnEnterGameMode();
            }
        }

        #endregion
    }
}
