using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	/// <summary>
	/// After the cards are turned face down, this gives input back to the player through the
	/// enable-control signal.
	/// </summary>
	public class HideAllCardsMemoryGameCommand : strange.extensions.command.impl.Command
	{
		// properties
		[Inject]
		public EnableControlMemoryGameSignal OnEnableControls{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Hide All Cards");

            // allow player to play
            OnEnableControls.Dispatch();
        }
	}
}
