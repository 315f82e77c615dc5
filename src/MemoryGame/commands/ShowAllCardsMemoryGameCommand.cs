/*
 * Command that only logs; card mediators flip face up through their own listeners on the show-all
 * signal.
 */
using UnityEngine;
using MemoryGame.signals;
using MemoryGame.models;

namespace MemoryGame.commands
{
	public class ShowAllCardsMemoryGameCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public HideAllCardsMemoryGameSignal OnHideCards{ get; set; }

        /// <summary>
        /// Run the Command!
        /// </summary>
        public override void Execute ()
        {
			Debug.Log ("Show All Cards");
        }
	}
}
