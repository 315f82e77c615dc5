/*
 * Configures the wheel's pick from the settings model each time the game opens, and makes the pick
 * wiggle whenever the wheel reports a peg hit. The rotation speed carried by the peg-hit signal is
 * passed straight to the view.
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
    public class PickerRouletteGameMediator : Mediator
    {
        [Inject] public PickerRouletteGameView View { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public HitWedgePegRouletteGameSignal OnHitPeg { get; set; }
        [Inject] public OpenRouletteGameSignal OnGameOpen { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            OnGameOpen.AddListener(WhenGameOpens);
            OnHitPeg.AddListener(WhenPegHit);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            OnGameOpen.RemoveListener(WhenGameOpens);
            OnHitPeg.RemoveListener(WhenPegHit);
        }

        void WhenGameOpens()
        {
            // The home rotation and both speeds are copied before Orient is called, so the view
            // already holds the new values when it orients.
            View.homeRotation = Settings.PickHomeRotation;
            View.oscillationSpeed = Settings.PickOscillationSpeed;
            View.resetSpeed = Settings.PickResetSpeed;
            View.Orient(Settings.PickParentOrientation);
        }

        void WhenPegHit(float rotationSpeed)
        {
            View.Wiggle(rotationSpeed);
        }
    }
}
