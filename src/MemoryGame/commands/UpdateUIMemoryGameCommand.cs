/*
 * Command that only logs; the score mediator redraws its view from its own update-UI listener.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class UpdateUIMemoryGameCommand : strange.extensions.command.impl.Command
	{
        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
            Debug.Log("Updating UI");
        }
	}
}
