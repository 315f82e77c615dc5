/*
 * Strange command that, when run, writes a card-dealing message to the Unity console and changes
 * no game state.
 */
using UnityEngine;
using MemoryGame.signals;

namespace MemoryGame.commands
{
	public class DealtOutCardsMemoryGameCommand : strange.extensions.command.impl.Command
	{
		// properties
		[Inject]
		public ShowAllCardsMemoryGameSignal OnShowCards{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Deal Cards");
        }
	}
}
