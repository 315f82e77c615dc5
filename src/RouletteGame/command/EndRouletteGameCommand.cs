/*
 * Finishes a roulette round by asking for a repaint and then turning the controls off.
 */
using RouletteGame.signal;
using strange.extensions.command.impl;

namespace RouletteGame.command {
    public class EndRouletteGameCommand : Command {
        [Inject]
        public EnableControlsRouletteGameSignal OnChangeControls { get; set; }

        [Inject]
        public RepaintRouletteGameSignal OnRepaint { get; set; }

        public override void Execute () {
            OnRepaint.Dispatch ();
            OnChangeControls.Dispatch (false);
        }
    }
}
