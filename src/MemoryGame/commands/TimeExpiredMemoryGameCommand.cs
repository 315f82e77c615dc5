/*
 * Logs the time running out and dispatches the end signal, the same one a bad card or the last
 * matched pair dispatches.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class TimeExpiredMemoryGameCommand : strange.extensions.command.impl.Command
	{
		// properties
		[Inject]
		public EndMemoryGameSignal OnGameOver{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Times Up!");

            // Game is OVER!
            OnGameOver.Dispatch();
		}
	}
}
