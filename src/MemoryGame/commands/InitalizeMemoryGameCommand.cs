/*
 * Resets per-round state in the shared settings model: streak to 1, coins, pairs left and moves to
 * 0, no stored card, and input locked. It then dispatches the close signal, on which card
 * mediators destroy their cards. BestBonusStreak keeps its value.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class InitalizeMemoryGameCommand : strange.extensions.command.impl.Command
	{
		// properties
		[Inject]
		public CloseMemoryGameSignal OnCloseGame{ get; set; }

		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Initialize Memory Game");


            // Initialize Game States
            Settings.CurrentBonusStreak = 1;
            Settings.CurrentCoins = 0;
            Settings.DisableControls = true;
            Settings.GoodPairsLeft = 0;
            Settings.LastCard = null;
            Settings.TotalMoves = 0;

            // Hide splash screen
            OnCloseGame.Dispatch();
        }
	}
}
