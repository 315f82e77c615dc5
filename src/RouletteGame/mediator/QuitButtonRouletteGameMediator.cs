/*
 * Makes the quit button the inverse of the spin button: it is active and pulsing while controls
 * are disabled, and inactive otherwise. Pressing it dispatches the stop signal, which the wheel
 * mediator uses to shorten the current spin rather than to raise the end signal.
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
    public class QuitButtonRouletteGameMediator : Mediator
    {
        [Inject] public QuitButtonRouletteGameView View { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public EnableControlsRouletteGameSignal OnControlChange { get; set; }
        [Inject] public EndRouletteGameSignal OnEndGame { get; set; }
        [Inject] public StopRouletteSignal StopRouletteSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            OnControlChange.AddListener(whenControlChanges);
            View.OnButtonPressed.AddListener(EndGame);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            OnControlChange.RemoveListener(whenControlChanges);
            View.OnButtonPressed.RemoveListener(EndGame);
        }

        void whenControlChanges(bool enableControl)
        {
            if (!enableControl)
            {
                View.ButtonPulseAnimation.Play();
            }
            else
            {
                View.ButtonPulseAnimation.Stop();
            }
            // The flag is negated, so the false value sent on open and on spin makes this button
            // usable.
            View.ButtonActive = !enableControl;
        }

        void EndGame()
        {
            StopRouletteSignal.Dispatch();
        }
    }
}
