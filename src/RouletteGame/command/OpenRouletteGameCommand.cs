/*
 * Starts a fresh round by copying each starting value in the settings model into its current
 * counterpart, then repaints the counters and disables the controls. The repaint must come after
 * the resets so that the display shows the new values.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using strange.extensions.command.impl;

namespace RouletteGame.command
{
    public class OpenRouletteGameCommand : Command
    {
        [Inject] public EnableControlsRouletteGameSignal OnChangeControls { get; set; }
        [Inject] public RepaintRouletteGameSignal OnRepaint { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }

        public override void Execute()
        {
            Settings.CurrentCoins = Settings.StartingCoins;
            Settings.CurrentMaxMultiplier = Settings.StartingMaxMultiplier;
            Settings.CurrentMinMultiplier = Settings.StartingMinMultiplier;
            Settings.CurrentMultiplier = Settings.StartingMultiplier;
            Settings.CurrentSpins = Settings.StartingSpins;

            OnRepaint.Dispatch();
            OnChangeControls.Dispatch(false);
        }
    }
}
