/*
 * Keeps the spin counter text in step with the settings model. The game-open signal writes the
 * count without animation. Each repaint rewrites it, with a change animation, only when the count
 * differs from the last one shown. Nothing is written on register itself.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using RouletteGame.view;

namespace RouletteGame.mediator
{
    public class SpinCounterRouletteGameMediator : Mediator
    {
        int _lastSpin;

        [Inject] public SpinCounterRouletteGameView View { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public OpenRouletteGameSignal OnGameOpenSignal { get; set; }
        [Inject] public RepaintRouletteGameSignal OnRepaint { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            OnRepaint.AddListener(WhenRepaint);
            OnGameOpenSignal.AddListener(OnGameOpen);
        }

        public void OnGameOpen()
        {
            // Syncing _lastSpin here means the next repaint animates only a real change, not the
            // reset itself.
            _lastSpin = Settings.CurrentSpins;
            View.Text = _lastSpin.ToString();
        }
        public override void OnRemove()
        {
            base.OnRemove();

            OnRepaint.RemoveListener(WhenRepaint);
            OnGameOpenSignal.RemoveListener(OnGameOpen);
        }

        void WhenRepaint()
        {
            if(_lastSpin != Settings.CurrentSpins)
            {
                _lastSpin = Settings.CurrentSpins;
                View.Text = _lastSpin.ToString();
                Debug.Log("WhenRepaint", gameObject);
                View.TextChangeAnimation.Play();
            }
        }
    }
}
