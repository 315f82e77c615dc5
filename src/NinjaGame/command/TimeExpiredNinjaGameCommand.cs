/*
 * Turns timer expiry into a game over by dispatching the end-game signal, the same signal a bomb
 * explosion dispatches.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class TimeExpiredNinjaGameCommand : Command
    {
        [Inject]
        public signal.EndNinjaGameSignal OnGameOver { get; set; }

        public override void Execute()
        {
            OnGameOver.Dispatch();
        }
    }
}
