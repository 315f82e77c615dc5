/*
 * Base for the slot machine's game states. Subclasses get shared injected services plus a View and
 * Mediator set from outside. They request transitions by invoking InternalChangeState with the
 * target state, usually OnNextGameState or OnFailedGameState. The owner calls OnEnterState, then
 * Update each frame and ChangeGameState on player input, then OnExitState; listeners added on
 * entry are expected to be removed on exit.
 */
using Zalvelix.AudioServices;
using Zalvelix.ZalneZo.Behaviours;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Zalvelix.ZalneZo.Mediators
{
    [Serializable]
    public abstract class SlotGameState
    {
        [Inject] public PlayFabDataStore PlayFabDataStore { get; set; }
        [Inject] public CoreSlotsSettings CoreSlotsSettings { get; set; }

        [Inject]
        public ReelManager ReelManager { get; set; }

        [Inject]
        public ReelJudge ReelJudge { get; set; }

        [Inject]
        public CasinoHouse CasinoHouse { get; set; }

        [Inject]
        public AudioService AudioService { get; set; }

        public CoreSlotsView View { get; set; }

        public SlotGameState OnNextGameState { get; set; }
        public SlotGameState OnFailedGameState { get; set; }

        public CoreSlotsMediator Mediator { get; set; }

        public SlotGameMode GameMode { get { return this.Mediator.CurrentMode; } }
        /// <summary>
        /// Reads the current mode's rewards; assignments are ignored.
        /// </summary>
        public IDictionary<PayoutTypes, int> Rewards { get => GameMode.Rewards; set { } }
        protected SlotGameMode CurrentMode { get { return this.Mediator.CurrentMode; } }

        public abstract int StateID { get; }

        /// <summary>
        /// Listeners receive the state to switch to.
        /// </summary>
        public SlotGameStateEvent InternalChangeState = new SlotGameStateEvent();

        public class SlotGameStateEvent : UnityEvent<SlotGameState>
        {
        }

        public virtual void OnEnterState()
        {
        }

        public virtual void Update()
        {
        }

        public abstract void ChangeGameState();

        public virtual void OnExitState()
        {
        }
    }
}
