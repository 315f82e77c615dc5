/*
 * Disables the controls; through their mediators' listeners, this turns the spin button off and
 * makes the quit button active and pulsing.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using strange.extensions.command.impl;

namespace RouletteGame.command
{
    public class SpinRouletteGameCommand : Command
    {
        [Inject] public EnableControlsRouletteGameSignal OnSetControls { get; set; }

        public override void Execute()
        {
            OnSetControls.Dispatch(false);
        }
    }
}
