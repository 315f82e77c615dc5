/*
 * Keeps the coin counter text in step with the settings model, updating it only when the coin
 * count differs from the last value shown. It refreshes once on register and again on every
 * repaint signal.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using RouletteGame.view;

namespace RouletteGame.mediator
{
    public class CoinsCounterRouletteGameMediator : Mediator
    {
        /// <summary>
        /// Last coin count written to the text; because it starts at 0, a count of 0 leaves the
        /// authored text untouched.
        /// </summary>
        int _lastCoins;

        [Inject] public CoinsCounterRouletteGameView View { get; set; }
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
            if(_lastCoins != Settings.CurrentCoins)
            {
                _lastCoins = Settings.CurrentCoins;
                if(View.TextChangeAnimation != null)
                {
                    View.TextChangeAnimation.Play();
                }
                View.Text = _lastCoins.ToString();
            }
        }
    }
}
