using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using MemoryGame.models;
using MemoryGame.signals;

namespace MemoryGame.views {
	/// <summary>
	/// Deals the given deck into the layout group, then shows every card and hides them again after
	/// a pause.
	/// </summary>
	public class DealerMemoryGameView : strange.extensions.mediation.impl.View {
		// Deals the given deck of cards into the layout group,
		// then shows all cards and hides them again after a while

		[Inject] public OpenMemoryGameSignal OnOpenGame {get;set;}
		[HideInInspector] public UnityEvent OnShowAllCards = new UnityEvent();
		[HideInInspector] public UnityEvent OnHideAllCards = new UnityEvent();
		[HideInInspector] public UnityEvent OnStartGame = new UnityEvent();

		// Handles the physical layout of the mini-game
		public ModelMemoryGameSettings Settings { get; set;}

		/// <summary>
		/// Called when the Accordian is Openned by the player
		/// </summary>
		public override void OnEnable() {
			base.OnEnable();
			// The signal is only injected once the view is mediated, so an enable before injection
			// opens nothing.
			if (OnOpenGame != null) {
				RectTransform rt = (RectTransform)gameObject.transform;
				rt.anchoredPosition = Vector2.zero;
				OnOpenGame.Dispatch();
			}
		}

		public void Deal(List<CardMemoryGameModel> deck) {
			StartCoroutine(DealCards(deck));
		}

		CardMemoryGameView SpawnCard (CardMemoryGameModel cardProperties) {
			// Spawn Card
			Settings.CardPrefab.SetActive (false);
			GameObject newObj = GameObject.Instantiate (Settings.CardPrefab);

			// make Card a child of the LayoutGroup
			CardMemoryGameView card = newObj.GetComponent<CardMemoryGameView>();
			card.CardProperties = cardProperties;

			Settings.LayoutGroup.AddCard(newObj.transform as RectTransform);

			// bring card back
			newObj.SetActive(true);
			return card;
		}

		IEnumerator DealCards (List<CardMemoryGameModel> deck) {
			Settings.LayoutGroup.ClearCards();
			Settings.LayoutGroup.LayoutGroup.enabled = true;
			CardMemoryGameView[] cards = new CardMemoryGameView[deck.Count];

			// DealTime is the total deal duration spread over the deck; 0.2 seconds over 16 cards
			// gives 0.0125 seconds per card. An empty deck gives 0 instead of dividing by zero.
			float timePerCard = deck.Count == 0 ? 0 : Settings.DealTime/deck.Count;
			YieldInstruction wait = new WaitForSeconds (timePerCard);

			// Spawn the card prefabs
			for (int i = 0; i < deck.Count; i++) cards[i] = SpawnCard(deck[i]);

			// Allow card to get the layout correct, before enabling them
			yield return new WaitForEndOfFrame();
			for (int i = 0; i < cards.Length; i++) {
				cards[i].EnableCard(true);
				yield return wait;
			}
			// The layout is frozen once every card is placed, so later animation is not snapped
			// back by it.
			Settings.LayoutGroup.LayoutGroup.enabled = false;
			yield return new WaitForSeconds (Settings.PreShowDuration);	// wait for the pre-show
			OnShowAllCards.Invoke();

			// Our listeners to this as a signal (cards must all face up)
			yield return new WaitForSeconds (Settings.PostShowDuration);
			OnHideAllCards.Invoke();
		}
	}
}
