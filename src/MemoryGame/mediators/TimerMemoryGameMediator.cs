/*
 * Connects the timer view to game signals. Opening resets the shown time to GameDuration, and
 * starting runs the countdown from it. The pause signal's flag goes straight to the view's Paused
 * property. When the view reports time up, the mediator dispatches the time-expired signal.
 */
using UnityEngine;
using MemoryGame.views;
using MemoryGame.models;
using MemoryGame.signals;

namespace MemoryGame.mediators
{
	public class TimerMemoryGameMediator : strange.extensions.mediation.impl.Mediator
	{
		// properties
		[Inject]
		public TimerMemoryGameView View{ get; set; }

		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

		[Inject]
		public StartMemoryGameSignal OnStart{ get; set; }

		[Inject]
		public OpenMemoryGameSignal OnOpen{ get; set; }

		[Inject]
		public PauseTimerMemoryGameSignal OnPause{ get; set; }

		[Inject]
		public TimeExpiredMemoryGameSignal OnTimeExpire{ get; set; }

        /// <summary>
        /// When registered with the mediation service, register all callbacks
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

			OnStart.AddListener (WhenGameStarts);
			OnOpen.AddListener (WhenGameOpens);
			OnPause.AddListener (WhenPaused);

            View.OnTimesUp.AddListener(WhenTimesUp);

			// Set at registration so the view shows the full duration before any open signal
			// arrives.
			View.Timer = Settings.GameDuration;
        }

        /// <summary>
        /// When removed from the mediation service (when the object is destroyed),  unregister all the callbacks
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
			OnStart.RemoveListener (WhenGameStarts);
			OnOpen.RemoveListener (WhenGameOpens);
			OnPause.RemoveListener (WhenPaused);

            View.OnTimesUp.RemoveListener(WhenTimesUp);
        }

		private void WhenGameOpens(){
			View.Timer = Settings.GameDuration;
		}

        private void WhenTimesUp()
        {
			OnTimeExpire.Dispatch ();
        }

        private void WhenGameStarts()
        {
            View.StartTimer(Settings.GameDuration);
        }

		/// <summary>
		/// The end command dispatches true to stop the clock, and the play command dispatches false
		/// before dealing.
		/// </summary>
		private void WhenPaused(bool paused){
			View.Paused = paused;
		}
    }
}
