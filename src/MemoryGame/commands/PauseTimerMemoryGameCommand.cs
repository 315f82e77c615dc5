/*
 * Command given the paused flag; it only logs, while the timer mediator applies the flag to its
 * view.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class PauseTimerMemoryGameCommand : strange.extensions.command.impl.Command
	{
		// properties
		[Inject]
		public bool paused{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Pause/UnPause Game");
        }
	}
}
