/*
 * Links the game's signals to the splash view. Registration gives the view the injected settings
 * and subscribes to the open and end signals, and removal unsubscribes them. Opening plays four
 * animations and runs the start splash, whose close callback dispatches the play signal. Ending
 * runs the end splash, whose close callback dispatches the close signal.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace CandyCatch
{

    public class SplashCandyCatchGameMediator : Mediator
    {

        [Inject]
        public SplashCandyCatchGameView View { get; set; }
        [Inject]
        public CandyCatchGameSettings Settings { get; set; }

        [Inject]
        public OpenCandyCatchGameSignal OnOpen { get; set; }
        [Inject]
        public EndCandyCatchGameSignal OnEnd { get; set; }

        [Inject]
        public PlayCandyCatchGameSignal OnPlay { get; set; }

        [Inject]
        public CloseCandyCatchGameSignal OnClose { get; set; }
        
        public override void OnRegister()
        {
            base.OnRegister();

            View.Settings = Settings;
            
            OnOpen.AddListener(WhenGameOpens);
            OnEnd.AddListener(WhenGameEnds);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // Removing the same method groups undoes the subscriptions made in OnRegister, so a
            // removed mediator stops reacting to open and end.
            OnOpen.RemoveListener(WhenGameOpens);
            OnEnd.RemoveListener(WhenGameEnds);
        }

        private void WhenGameOpens()
        {
            View.StartTitleDriftAnimation.Play();
            View.StartButtonAnimation.Play();
            View.GameOverDriftAnimation.Play();
            View.CountineButtonAnimation.Play();
            View.RunStartSplash(true, 0.0f, WhenStartSplashCloses);
        }

        private void WhenGameEnds()
        {
            View.RunEndSplash(true, 5.0f, WhenEndSplashCloses);

        }

        private void WhenStartSplashCloses()
        {
            OnPlay.Dispatch();
        }

        private void WhenEndSplashCloses()
        {
            OnClose.Dispatch();
        }
    }
}
