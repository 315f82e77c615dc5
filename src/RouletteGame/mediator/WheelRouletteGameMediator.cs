/*
 * Ties the wheel view to the round's signals. An enable after injection dispatches the open
 * signal. On open, the wheel is rebuilt from the settings' wedges and starting rotation range, and
 * the spin-request and landing listeners are attached; they are detached again on end. A
 * successful spin consumes one spin, repaints and raises the spin signal. The stop signal can
 * shorten a running spin.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using ValraRia.Utilities;
using RouletteGame.model;
using RouletteGame.view;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace RouletteGame.mediator
{
    public class WheelRouletteGameMediator : MiniGameMediator
    {
        [Inject] public WheelRouletteGameView View { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public OpenRouletteGameSignal OnOpen { get; set; }
        [Inject] public EndRouletteGameSignal OnEnd { get; set; }
        [Inject] public RequestSpinRouletteGameSignal OnTestSpin { get; set; }
        [Inject] public HitWedgePegRouletteGameSignal OnPegHit { get; set; }
        [Inject] public LandedOnWedgeRouletteGameSignal OnWedgeLanded { get; set; }
        [Inject] public RepaintRouletteGameSignal OnRepaint { get; set; }
        [Inject] public SpinRouletteGameSignal OnSpin { get; set; }
        [Inject] public StopRouletteSignal StopRouletteSignal { get; set; }


        public override void OnRegister()
        {

            base.OnRegister();

            OnOpen.AddListener(WhenGameOpens);
            OnEnd.AddListener(WhenGameEnds);
            View.OnHitPeg.AddListener(WhenPegHit);
            StopRouletteSignal.AddListener(StopWheel);
        }

        public override void OnEnabled()
        {
            base.OnEnabled();

            // The injected signal stays null until injection has run, so an enable before that
            // point dispatches nothing.
            if (OnOpen != null)
            {
                // The view's enable at scene start comes before its mediator registers, so every
                // enable seen here is the window being shown: each starts a fresh round.
                if (!firstOpen)
                {
                    OnOpen.Dispatch();
                }
                else
                {
                    firstOpen = false;
                }
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();

            OnOpen.RemoveListener(WhenGameOpens);
            OnEnd.RemoveListener(WhenGameEnds);
            View.OnHitPeg.RemoveListener(WhenPegHit);
            StopRouletteSignal.RemoveListener(StopWheel);
        }

        /// <summary>
        /// While this is false, each enable after injection opens a round; when it is true, the
        /// next enable only clears it.
        /// </summary>
        private bool firstOpen = false;

        public override void OnStartupFinished()
        {
            // Settings are looked up on the window first and, when that returns null, among this
            // object's parents; the UI is attached only when settings are found.
            if (View.RouletteGameWindow.GetComponent<IMiniGameSettings>(ref minigameSettings) == null)
            {
                this.GetComponentInParent<IMiniGameSettings>(ref minigameSettings);
            }

            if (minigameSettings != null)
            {
                this.MiniGamesManager.AttachMinigameUI(minigameSettings, View.RouletteGameWindow);
            }

            var canvas = GetComponent<Canvas>();

            if (canvas)
            {
                canvas.enabled = true;
            }
        }



        void WhenGameOpens()
        {
            View.MakeWheel(Settings.Wedges, Settings.MinStartingRotation, Settings.MaxStartingRotation, false);
            OnTestSpin.AddListener(WhenSpins);
            View.OnLandedWedge.AddListener(LandedOnWedge);
        }

        void WhenPegHit(float rotationSpeed)
        {
            OnPegHit.Dispatch(rotationSpeed);
        }

        void StopWheel()
        {
            if (!Settings.ControlsEnabled)
            {
                // This can only shorten a spin: with 4 left on the timer and a draw of 1.5, the
                // timer drops to 1.5; with 1 left, it stays at 1. The call is ignored while
                // controls are enabled.
                View.timer = Mathf.Min(View.timer, Random.Range(Settings.MinStopSpinTime, Settings.MaxStopSpinTime));
            }
        }

        void WhenSpins()
        {
            // Spin reports whether a spin began; only then is a spin used up, floored at zero, so
            // 3 becomes 2 and 0 stays 0.
            if (View.Spin(Settings.MinStartingSpinSpeed, Settings.MaxStartingSpinSpeed, Settings.MinSpinningDuration, Settings.MaxSpinningDuration))
            {
                Settings.CurrentSpins = Mathf.Max(Settings.CurrentSpins - 1, 0);
                OnRepaint.Dispatch();
                OnSpin.Dispatch();
            }
        }

        void WhenGameEnds()
        {
            OnTestSpin.RemoveListener(WhenSpins);
            View.OnLandedWedge.RemoveListener(LandedOnWedge);
            // StopSpin is called after both listeners are removed, so any landing the view reports
            // from then on reaches no handler here.
            View.StopSpin();
        }

        void LandedOnWedge(WedgeRouletteGameModel wedge)
        {
            OnWedgeLanded.Dispatch(wedge);
        }
    }
}
