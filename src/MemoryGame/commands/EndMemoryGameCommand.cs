/*
 * Ends a round. It plays the end clip on the game audio channel and copies coins, current and best
 * bonus streak and move count from the settings model into the end splash texts. Then it
 * dispatches the reveal-all signal and pauses the clock by dispatching true.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class EndMemoryGameCommand : strange.extensions.command.impl.Command
	{
		// properties
		[Inject]
		public PauseTimerMemoryGameSignal OnPause{ get; set; }

		[Inject]
		public ShowAllCardsMemoryGameSignal RevealAll{ get; set; }

		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Stop Game! Show end Splash Screen");

            

            // play audio
            Settings.GameChannel.clip = Settings.AudioGameEnd;
            Settings.GameChannel.Play();

            // update splash screen
            Settings.EndTextCoinsCollected.text = Settings.CurrentCoins.ToString();
            // The splash shows the streak as it stands at the end, while the best streak goes on
            // the next line.
            Settings.EndTextBonusEarned.text = Settings.CurrentBonusStreak.ToString();
            Settings.EndTextHighestBonus.text = Settings.BestBonusStreak.ToString();
            Settings.EndTextMoves.text = Settings.TotalMoves.ToString();

            // Reveal all cards
            RevealAll.Dispatch();

            // Pause the clock
            OnPause.Dispatch(true);
        }
	}
}
