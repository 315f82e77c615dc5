/*
 * Starts play by unpausing the timer and dispatching a newly built deck through the deal signal.
 * BuildDeck picks a random card back, sets the good pairs left from GoodPairCount and loads each
 * library card's front sprite. It splits library indices into bad and good, shuffles them, and
 * adds each chosen index twice so every card has its partner. A final shuffle then sets the deal
 * order.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;
using System.Collections.Generic;
using MemoryGame.Extensions;

namespace MemoryGame.commands
{
	public class PlayMemoryGameCommand : strange.extensions.command.impl.Command
    {
        // properties
        [Inject]
        public ModelMemoryGameSettings Settings{ get; set; }

		[Inject]
		public DealOutCardsMemoryGameSignal OnDealCards{ get; set; }

		[Inject]
		public UpdateUIMemoryGameSignal OnUpdateUI{ get; set; }

		[Inject]
		public PauseTimerMemoryGameSignal OnPause{ get; set; }

        [Inject]
        public SlotGameResources GameResources { get; set; }


        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Play Memory Game");

            // unpause clock
            OnPause.Dispatch(false);

            // Deal out the cards
            OnDealCards.Dispatch(BuildDeck());
		}

		private List<CardMemoryGameModel> BuildDeck()
        {
            Settings.BackSprite = Settings.SpriteCardsBack[Random.Range(0, Settings.SpriteCardsBack.Length)];

			Settings.GoodPairsLeft = Settings.GoodPairCount;

			var badCards = new List<int>();
			var goodCards = new List<int>();

			for (var i = 0; i < Settings.Library.Length; i++)
            {
                Settings.Library[i].SetSprite(GameResources);

				if (Settings.Library [i].IsBad) {
					badCards.Add (i);
				} else {
					goodCards.Add (i);
				}
			}
			// randomize our lists
			badCards.Shuffle ();
            goodCards.Shuffle();

            var selectedCards = new List<int>();

			for (var i = 0; i < Settings.BadPairCount; i++)
            {
				var j = i % badCards.Count;
				selectedCards.Add (badCards [j]);
				selectedCards.Add (badCards [j]);
			}

			for (var i = 0; i < Settings.GoodPairCount; i++)
            {
				// Indices wrap when more pairs are asked for than cards exist: 5 pairs from 3 good
				// cards use positions 0,1,2,0,1. An empty list with a nonzero pair count throws on
				// the modulo.
				var j = i % goodCards.Count;
				selectedCards.Add (goodCards [j]);
				selectedCards.Add (goodCards [j]);
			}

			selectedCards.Shuffle();

			var cardInfo = new List<CardMemoryGameModel> ();

			for (var i = 0; i < selectedCards.Count; i++) {
				// Entries are the library's model objects themselves, so both cards of a pair
				// share one model instance.
				cardInfo.Add(Settings.Library[selectedCards[i]]);
			}

			return cardInfo;
		}
	}
}
