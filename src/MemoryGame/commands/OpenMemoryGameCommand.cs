/*
 * Prepares the game when it opens. It resets the streak to 1, the best streak, coins and moves to
 * 0, clears the stored card and locks input. It also plays the opening clip, assigns the music
 * clip to the music channel without playing it, and dispatches the UI update signal.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class OpenMemoryGameCommand : strange.extensions.command.impl.Command
	{
		// properties
		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

		[Inject]
		public UpdateUIMemoryGameSignal OnUpdateUI{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Open Memory Game");

            // Initialize Game States
            Settings.CurrentBonusStreak = 1;
            Settings.BestBonusStreak = 0;
            Settings.CurrentCoins = 0;
            Settings.DisableControls = true;
            Settings.LastCard = null;
            Settings.TotalMoves = 0;

            // Play Starting sounds
            Settings.GameChannel.clip = Settings.AudioGameOpen;
            Settings.GameChannel.Play();

            Settings.MusicChannel.clip = Settings.AudioMusic;

            // update UI
            OnUpdateUI.Dispatch();
        }
	}
}
