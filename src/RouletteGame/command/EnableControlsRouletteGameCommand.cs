/*
 * Copies the bool passed with the signal into the settings' ControlsEnabled flag.
 */
using RouletteGame.model;
using RouletteGame.signal;
using strange.extensions.command.impl;

namespace RouletteGame.command {
    public class EnableControlsRouletteGameCommand : Command {
        [Inject]
        public bool EnableControls { get; set; }
        
        [Inject]
        public ModelRouletteGameSettings Settings { get; set; }
        
        public override void Execute () {
            Settings.ControlsEnabled = EnableControls;
        }
    }
}
