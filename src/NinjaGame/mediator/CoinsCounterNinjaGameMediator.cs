/*
 * Keeps the points counter view in step with the settings. On each repaint it shows
 * Settings.Points, and when the game opens it shows zero.
 */
using strange.extensions.mediation.impl;
using NinjaGame.view;
using NinjaGame.signal;
using NinjaGame.model;

namespace NinjaGame.mediator
{
    public class CoinsCounterNinjaGameMediator : Mediator
    {
        [Inject]
        public CoinsCounterNinjaGameView View { get; set; }

        [Inject]
        public ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public OpenNinjaGameSignal   OnLoadGame { get; set; }

        [Inject]
        public RepaintNinjaGameSignal OnRepaint { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            OnRepaint.AddListener(WhenRepaint);
            OnLoadGame.AddListener(WhenGameLoads);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            OnRepaint.RemoveListener(WhenRepaint);
            OnLoadGame.RemoveListener(WhenGameLoads);
        }

        private void WhenRepaint ()
        {
            View.SetPoints(Settings.Points, false);
        }

        private void WhenGameLoads ()
        {
            // Shows 0 directly instead of reading Settings.Points, and passes true as the second
            // argument where repaints pass false.
            View.SetPoints(0, true);
        }
    }
}
