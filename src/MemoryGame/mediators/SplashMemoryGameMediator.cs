/*
 * Drives the start and end splash screens and turns their closing into game flow. On the open
 * signal it plays the title, button and game-over animations and runs the start splash; when that
 * splash closes, the play signal is dispatched. On the end signal it runs the end splash, and its
 * closing dispatches the close signal. The view gets the settings model at registration, and
 * OnRemove detaches both listeners again.
 */
using UnityEngine;
using MemoryGame.models;
using MemoryGame.views;
using MemoryGame.signals;

namespace MemoryGame.mediators
{
	public class SplashMemoryGameMediator : strange.extensions.mediation.impl.Mediator
	{
		// properties
		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

		[Inject]
		public SplashMemoryGameView View{ get; set; }

		[Inject]
		public OpenMemoryGameSignal OnOpen{ get; set; }

		[Inject]
		public EndMemoryGameSignal OnEnd{ get; set; }

		[Inject]
		public PlayMemoryGameSignal OnPlay{ get; set; }

		[Inject]
		public DisableControlMemoryGameSignal OnDisableControls{ get; set; }

		[Inject]
		public CloseMemoryGameSignal OnClose{ get; set; }

        /// <summary>
        /// When registered with the mediation service, register all callbacks
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

			View.Settings = Settings;

			OnOpen.AddListener (WhenGameOpens);
			OnEnd.AddListener (WhenGameEnds);
        }

        /// <summary>
        /// When removed from the mediation service (when the object is destroyed),  unregister all the callbacks
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();

			OnOpen.RemoveListener (WhenGameOpens);
			OnEnd.RemoveListener (WhenGameEnds);
		}

		private void WhenGameOpens(){
            View.StartTitleDriftAnimation.Play();
            View.StartButtonAnimation.Play();
            View.GameOverDriftAnimation.Play();
            View.CountineButtonAnimation.Play();
            // This callback moves the game from the start splash to dealing through the play
            // signal.
            View.RunStartSplash (true, 0, WhenStartSplashCloses);
		}

		private void WhenGameEnds(){
			View.RunEndSplash (true, 5, WhenEndSplashCloses);
		}

		private void WhenStartSplashCloses(){
			OnPlay.Dispatch ();
		}

		private void WhenEndSplashCloses(){
			OnClose.Dispatch ();
		}

	}
}
