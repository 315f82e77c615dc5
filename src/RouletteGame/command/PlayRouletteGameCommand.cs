/*
 * Enables the controls and then repaints, so the spin button becomes active, the quit button
 * becomes inactive, and the counters refresh from settings.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using strange.extensions.command.impl;

namespace RouletteGame.command
{
    public class PlayRouletteGameCommand : Command
    {
        [Inject] public EnableControlsRouletteGameSignal OnChangeControls { get; set; }
        [Inject] public RepaintRouletteGameSignal OnRepaintGUI { get; set; }

        public override void Execute()
        {
            OnChangeControls.Dispatch(true);
            OnRepaintGUI.Dispatch();
        }
    }
}
