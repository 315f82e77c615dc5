/*
 * Connects the spin button to the game. Its active state and pulse animation follow the controls
 * signal, and a press dispatches the spin request that the wheel mediator handles. The initial
 * active state is read from Settings.ControlsEnabled on register; after that, only the signal
 * changes it.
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
    public class SpinButtonRouletteGameMediator : Mediator
    {
        [Inject] public SpinButtonRouletteGameView View { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public EnableControlsRouletteGameSignal OnControlChange { get; set; }
        [Inject] public RequestSpinRouletteGameSignal OnSpin { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            
            OnControlChange.AddListener(WhenControlChange);
            View.ButtonActive = Settings.ControlsEnabled;
            View.OnButtonPressed.AddListener(WhenButtonPressed);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            OnControlChange.RemoveListener(WhenControlChange);
            View.OnButtonPressed.RemoveListener(WhenButtonPressed);
        }

        void WhenButtonPressed()
        {
            // The request spins the wheel only between the open and end signals, while the wheel
            // mediator is listening for it.
            OnSpin.Dispatch();
        }

        void WhenControlChange(bool controlEnabled)
        {
            if (controlEnabled)
            {
                View.ButtonPulseAnimation.Play();
            }
            else
            {
                View.ButtonPulseAnimation.Stop();
            }
            View.ButtonActive = controlEnabled;
        }
    }
}
