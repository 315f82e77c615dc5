/*
 * Shows and hides the ninja game window by setting its CanvasGroup alpha on the open and close
 * signals. It starts the splash-screen flow when the shared show-window signal names this game's
 * window.
 */
using strange.extensions.mediation.impl;
using NinjaGame.signal;
using NinjaGame.view;

namespace NinjaGame.mediator
{
    public class GameWindowNinjaGameMediator : MiniGameMediator
    {
        [Inject]
        public GameWindowNinjaGameView View { get; set; }

        [Inject]
        public OpenNinjaGameSignal OnLoadGame { get; set; }

        [Inject]
        public CloseNinjaGameSignal OnUnloadGame { get; set; }

        [Inject]
        public ShowWindowSignal ShowWindowSignal { get; set; }

        [Inject]
        public OpenSplashScreenNinjaGameSignal OnOpenSplashScreen { get; set; }

        public void OnShowWindowSignal(string name)
        {
            // Only an exact, case-sensitive match on "Ninja Game Window" dispatches the splash
            // signal; every other name is ignored.
            if (name == "Ninja Game Window")
            {
                OnOpenSplashScreen.Dispatch();
            }

        }

        public override void OnRegister()
        {
            base.OnRegister();

            OnLoadGame.AddListener(WhenGameOpens);
            OnUnloadGame.AddListener(WhenGameCloses);
            ShowWindowSignal.AddListener(OnShowWindowSignal);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            OnLoadGame.RemoveListener(WhenGameOpens);
            OnUnloadGame.RemoveListener(WhenGameCloses);
            ShowWindowSignal.RemoveListener(OnShowWindowSignal);

        }

        //game window shows
        void WhenGameOpens()
        {			
            // Only alpha changes, so the window's interactable and blocksRaycasts settings keep
            // their current values.
            View.GameWindow.alpha = 1;
        }

        //game window hides
        private void WhenGameCloses()
        {			
            View.GameWindow.alpha = 0;
        }
    }
}
