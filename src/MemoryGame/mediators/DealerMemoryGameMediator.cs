using UnityEngine;
using MemoryGame.views;
using MemoryGame.signals;
using MemoryGame.models;
using System.Collections.Generic;

namespace MemoryGame.mediators
{
    /// <summary>
    /// Receives the deck and drives the reveal, hide and start sequence through its view.
    /// </summary>
    public class DealerMemoryGameMediator : MiniGameMediator
    {
        // properties
        [Inject]
        public DealerMemoryGameView View { get; set; }

        [Inject]
        public ModelMemoryGameSettings Settings { get; set; }

        [Inject]
        public DealOutCardsMemoryGameSignal OnDealCards { get; set; }

        [Inject]
        public ShowAllCardsMemoryGameSignal OnShowAllCards { get; set; }

        [Inject]
        public HideAllCardsMemoryGameSignal OnHideAllCards { get; set; }

        [Inject]
        public DisableControlMemoryGameSignal OnDisableControls { get; set; }

		[Inject]
		public EnableControlMemoryGameSignal OnEnableControls{ get; set; }

		[Inject]
		public StartMemoryGameSignal OnStartGame{ get; set; }

        /// <summary>
        /// When registered with the mediation service, register all callbacks
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            // initialize view properties
            View.Settings = Settings;

			OnDealCards.AddListener(WhenDealCards);

			View.OnShowAllCards.AddListener (WhenShowAllCards);
			View.OnHideAllCards.AddListener (WhenHideAllCards);

        }

        /// <summary>
        /// When removed from the mediation service (when the object is destroyed),  unregister all the callbacks
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();

			OnDealCards.RemoveListener (WhenDealCards);

			View.OnShowAllCards.RemoveListener (WhenShowAllCards);
			View.OnHideAllCards.RemoveListener (WhenHideAllCards);


        }

		private void WhenDealCards(List<CardMemoryGameModel> deck){
			//I don't want the player to start playing too earlky, so I'm disabling their input
			OnDisableControls.Dispatch();

			Debug.Log ("Dealing Cards now");
			View.Deal (deck);
		}


		/// <summary>
		/// Relays the view's reveal event to all cards.
		/// </summary>
		private void WhenShowAllCards(){
			OnShowAllCards.Dispatch ();
		}

		/// <summary>
		/// Order matters: cards flip down, input unlocks, then the start signal starts the timer.
		/// The timer only begins after the cards are hidden.
		/// </summary>
		private void WhenHideAllCards(){
            OnHideAllCards.Dispatch();
            OnEnableControls.Dispatch();
            OnStartGame.Dispatch();
		}
    }
}
