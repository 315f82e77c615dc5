/*
 * Shows where the current multiplier sits within its current range as the bonus slider's fill,
 * recomputed on every repaint signal.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using RouletteGame.view;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace RouletteGame.mediator
{
    public class BonusSliderRouletteGameMediator : Mediator
    {
        [Inject] public BonusSliderRouletteGameView View { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public RepaintRouletteGameSignal OnRepaint { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            OnRepaint.AddListener(WhenRepaint);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            OnRepaint.RemoveListener(WhenRepaint);
        }

        void WhenRepaint()
        {
            // Normalised position: a multiplier of 3 in a range of 1 to 5 gives (3 − 1) / (5 − 1)
            // = 0.5; if the minimum equals the maximum, the divisor is zero.
            View.Fill(((float)Settings.CurrentMultiplier - (float)Settings.CurrentMinMultiplier) / ((float)Settings.CurrentMaxMultiplier - (float)Settings.CurrentMinMultiplier), 0f, 1f);
        }
    }
}
