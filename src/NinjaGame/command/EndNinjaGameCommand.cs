/*
 * Ends a round by dispatching the pause-timer signal with true. Points and counters are left
 * untouched.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class EndNinjaGameCommand : Command
    {
        [Inject]
        public signal.PauseTimerNinjaGameSignal OnPause { get; set; }

        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        public override void Execute()
        {
            OnPause.Dispatch(true);
        }
    }
}
