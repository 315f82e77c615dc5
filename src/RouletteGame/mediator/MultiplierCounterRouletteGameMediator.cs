/*
 * Mirrors the current multiplier into the counter text, refreshing once on register and then on
 * each repaint signal. The text and change animation are touched only when the multiplier differs
 * from the last value shown.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using RouletteGame.view;

namespace RouletteGame.mediator
{
    public class MultiplierCounterRouletteGameMediator : Mediator
    {
        /// <summary>
        /// Starts at 0, so a multiplier of 0 at register time writes nothing and plays no
        /// animation.
        /// </summary>
        int _lastMultiplier;

        [Inject] public MultiplierCounterRouletteGameView View { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public RepaintRouletteGameSignal OnRepaint { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            OnRepaint.AddListener(WhenRepaint);
            WhenRepaint();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            OnRepaint.RemoveListener(WhenRepaint);
        }

        void WhenRepaint()
        {
            if (_lastMultiplier != Settings.CurrentMultiplier)
            {
                // The animation is optional; a view without one still gets its text updated.
                if (View.TextChangeAnimation != null)
                {
                    View.TextChangeAnimation.Play();
                }
                _lastMultiplier = Settings.CurrentMultiplier;
                View.Text = _lastMultiplier.ToString();
            }
        }
    }
}
