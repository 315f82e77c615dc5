using UnityEngine;
using System.Collections;
using MemoryGame.views;
using MemoryGame.models;
using MemoryGame.signals;

namespace MemoryGame.mediators
{
	/// <summary>
	/// Connects one card view to the game signals. Each dealt card has its own mediator, so every
	/// broadcast reaches all cards.
	/// </summary>
	public class CardMemoryGameMediator : strange.extensions.mediation.impl.Mediator
	{
		// properties
		[Inject]
		public CardMemoryGameView View{ get; set; }

		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

		[Inject]
		public DisableControlMemoryGameSignal OnDisableControls{ get; set; }

		[Inject]
		public EnableControlMemoryGameSignal OnEnableControls{ get; set; }

		[Inject]
		public ShowAllCardsMemoryGameSignal OnShowAllCards{ get; set; }

		[Inject]
		public HideAllCardsMemoryGameSignal OnHideAllCards{ get; set; }

		[Inject]
		public MatchCardsMemoryGameSignal OnMatchTest{ get; set; }

		[Inject]
		public OpenMemoryGameSignal OnOpen{ get; set; }

		[Inject]
		public CloseMemoryGameSignal OnClose{ get; set; }

        /// <summary>
        /// When registered with the mediation service, register all callbacks
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            // initialize view properties
            View.Settings = Settings;
            View.Face.sprite = Settings.BackSprite;
            // Copies the current lock state, so a card created mid-round obeys it before the next
            // enable or disable signal.
            View.Locked = Settings.DisableControls;

            OnDisableControls.AddListener(WhenDisableControls);
            OnEnableControls.AddListener(WhenEnableControls);

            OnShowAllCards.AddListener(WhenShowAllCards);
            OnHideAllCards.AddListener(WhenHideAllCards);

            View.OnCardFlipped.AddListener(WhenMatchCards);

			// Leftover cards are destroyed on both open and close, so a new deal starts with an
			// empty table.
			OnOpen.AddListener(DestroyCard);
			OnClose.AddListener(DestroyCard);
		}

		/// <summary>
		/// When removed from the mediation service (when the object is destroyed),  unregister all the callbacks
		/// </summary>
		public override void OnRemove()
        {
            // Every listener added in OnRegister must be removed here, or destroyed cards would
            // still receive signals.
            base.OnRemove();

            OnDisableControls.RemoveListener(WhenDisableControls);
            OnEnableControls.RemoveListener(WhenEnableControls);

            OnShowAllCards.RemoveListener(WhenShowAllCards);
            OnHideAllCards.RemoveListener(WhenHideAllCards);

            View.OnCardFlipped.RemoveListener(WhenMatchCards);

			OnOpen.RemoveListener(DestroyCard);
			OnClose.RemoveListener(DestroyCard);
		}

		/// <summary>
		/// Compares by GroupID only; the caller also checks that the two mediators differ.
		/// </summary>
		public bool Matches(CardMemoryGameMediator otherCard){
			return this.CardProperties.GroupID == otherCard.CardProperties.GroupID;
		}

        /// <summary>
        /// Disable the card while we are processing in the mediator, so that the user cannot click on it
        /// </summary>
        private void WhenDisableControls()
        {
            View.Locked = true;
        }

        /// <summary>
        /// Enable the card after we have finished processing in the mediators, so that the player can click on them accordingly
        /// </summary>
        private void WhenEnableControls()
        {
            View.Locked = false;
        }

        /// <summary>
        /// Show Back of Card on Game Start
        /// </summary>
        private void WhenShowAllCards()
        {
            View.FlipUp();
        }

        /// <summary>
        /// Show Front of Card on Game Start
        /// </summary>
        private void WhenHideAllCards()
        {
            View.FlipDown();
        }

        /// <summary>
        /// This card was flipped, so lets check if we have a match
        /// </summary>
        private void WhenMatchCards()
        {
			// Face-down flips are sent too; the match command ignores them.
			OnMatchTest.Dispatch (this, View.IsFaceUp);
        }

		public void OnMatched(){
			// Moves the card last among its siblings, so it draws above the others while it
			// animates.
			transform.SetAsLastSibling ();
            View.ScaleUpDownAnimation.Play();
		}

		/// <summary>
		/// Stored on the view, not on the mediator.
		/// </summary>
		public bool Matched {
			get{ return View.Matched; }
			set { View.Matched = value; }
		}

		// This gets our actual model from our view
		public CardMemoryGameModel CardProperties{
			get { return View.CardProperties; }
		}

		/// <summary>
		/// Flips after flipDelay seconds through a coroutine, which stops if the card object is
		/// destroyed first.
		/// </summary>
		public void Flip(bool faceUp, float flipDelay) {
			StartCoroutine (DelayedFlip (faceUp, flipDelay));
        }
    
        private IEnumerator DelayedFlip(bool faceUp, float flipDelay) {
            yield return new WaitForSeconds(flipDelay);

			if (faceUp) {
				View.FlipUp ();
			} else {
				View.FlipDown ();
			}
		}

		private void DestroyCard(){
			GameObject.Destroy (this.gameObject);
		}
	}
}
