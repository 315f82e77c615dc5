/*
 * Command that logs, then sets the shared settings model's DisableControls flag to true;
 * EnableControlCommand sets the same flag back to false.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class DisableControlMemoryGameCommand : strange.extensions.command.impl.Command
	{
		// properties
		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Disable Input");
            Settings.DisableControls = true;
        }
	}
}
