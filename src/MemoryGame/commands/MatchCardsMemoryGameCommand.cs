/*
 * Judges each flip a card mediator reports with its face-up state. Face-down flips are ignored,
 * and any other flip locks input first. A bad card plays its clip and ends the game. Otherwise
 * LastCard holds the first card of a pair, and the second flip counts a move. If the GroupIDs
 * agree the pair is scored; if not, both cards are turned back and the streak is reset. Each path
 * after the lock that does not end the game re-enables input.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.mediators;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class MatchCardsMemoryGameCommand : strange.extensions.command.impl.Command
	{
		// properties
		[Inject]
		public CardMemoryGameMediator CardMediator{ get; set; }

		[Inject]
		public bool FaceUp{ get; set; }

		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

		[Inject]
		public EndMemoryGameSignal OnGameOver{ get; set; }

		[Inject]
		public UpdateUIMemoryGameSignal OnUpdateUI{ get; set; }

		[Inject]
		public EnableControlMemoryGameSignal OnEnableControls{ get; set; }

		[Inject]
		public DisableControlMemoryGameSignal OnDisableControls{ get; set; }

		public CardMemoryGameModel LastCardProperties{ get { return Utilities.IsNull (this.Settings.LastCard) ? null : this.Settings.LastCard.CardProperties; } }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            if(FaceUp == false)
            {
                Debug.Log("ignore Selection");
                return; 
            }

            // disbale controls for now
            OnDisableControls.Dispatch();

			// we've selected a bad card!
			if (CardMediator.CardProperties.IsBad) {

				Settings.GameChannel.clip = Settings.AudioGameBadCard;
				Settings.GameChannel.Play();

				Debug.Log ("Bad Card!");

				// end the game
				OnGameOver.Dispatch();
				return;
			}

			// First flip of a pair: store it and reopen input for the second.
			if (Settings.LastCard == null)
            {
                // we've selected our first card
                Debug.Log("Selecting first Card");
				Settings.LastCard = CardMediator;
                OnEnableControls.Dispatch();
				return;
			}

			// we've selected our second card
			Settings.TotalMoves++;

			// if we match, and is not the same card
			if (Settings.LastCard.Matches(CardMediator) && Settings.LastCard != this.CardMediator) {
				Debug.Log ("We got a Match!");

				Settings.GameChannel.clip = Settings.AudioGameMatchedCard;
				Settings.GameChannel.Play();

				// The pair takes the larger of the two cards' values, so multipliers 2 and 3 give
				// 3.
				var newBonusStreak = Mathf.Max (LastCardProperties.MultiplierValue, CardMediator.CardProperties.MultiplierValue);
				var newCoins = Mathf.Max (LastCardProperties.CoinValue, CardMediator.CardProperties.CoinValue);

				CardMediator.Matched = Settings.LastCard.Matched = true;

				// Only good pairs count down here, because a bad card ends the game before
				// matching.
				Settings.GoodPairsLeft--;

				Settings.LastCard.OnMatched ();
				CardMediator.OnMatched ();

				// The streak compounds: a streak of 2 times multiplier 3 makes 6, and then coin
				// value 10 adds 60 coins.
				Settings.CurrentBonusStreak *= newBonusStreak;
				Settings.BestBonusStreak = Mathf.Max (Settings.BestBonusStreak, Settings.CurrentBonusStreak);

				Settings.CurrentCoins += newCoins * Settings.CurrentBonusStreak;

				Settings.LastCard = null;

				// update UI
				OnUpdateUI.Dispatch ();

				// if we've found all the good cards, we're done!
				if (Settings.GoodPairsLeft < 1) {
					Debug.Log ("Got All Good Pairs!");
					OnGameOver.Dispatch ();
				} else {
                    OnEnableControls.Dispatch();
				}
			} else {
				// This branch is also reached when the stored card itself comes back, because a
				// card never pairs with itself.
				Debug.Log ("Card Mismatched!");

				Settings.GameChannel.clip = Settings.AudioGameMismatchCard;
				Settings.GameChannel.Play();

				// Both cards flip down only after CheckPairTime seconds, so the player sees the
				// mismatched faces first.
				Settings.LastCard.Flip (false, Settings.CheckPairTime);
				CardMediator.Flip (false, Settings.CheckPairTime);

				Settings.LastCard = null;
				Settings.CurrentBonusStreak = 1;
				// After the open command sets the best streak to 0, a first mismatch lifts it to
				// 1.
				Settings.BestBonusStreak = Mathf.Max (Settings.BestBonusStreak, Settings.CurrentBonusStreak);

				// update UI
				OnUpdateUI.Dispatch ();
                OnEnableControls.Dispatch();
			}
		}
	}
}
