/*
 * Command that logs, then sets the shared settings model's DisableControls flag to false, undoing
 * what the disable-control command sets.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class EnableControlCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public StartMemoryGameSignal OnGameStart{ get; set; }

		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Enable Input");
            Settings.DisableControls = false;
        }
	}
}
