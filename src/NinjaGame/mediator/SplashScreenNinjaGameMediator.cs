/*
 * Drives the minigame's start and end splash screens and turns their transitions into game
 * signals. The open-splash signal fills and shows the start screen; once that screen has opened
 * the game is loaded, and once it has closed the game is started. The game-over signal fills the
 * rewards table and shows the end screen. When that screen opens it shows the final score, as it
 * begins closing the game is unloaded, and once it has closed the close-splash signal is sent.
 */
namespace NinjaGame.mediator
{
    using NinjaGame.ext;
    using NinjaGame.model;
    using NinjaGame.signal;
    using NinjaGame.view;
    using MainGame.model;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using MainGame.view;

    /// <summary>
    /// Splash screen ninja game mediator.
    /// </summary>
    public class SplashScreenNinjaGameMediator : Mediator
    {
        [Inject]
        public SplashScreenNinjaGameView View { get; set; }

        [Inject]
        public OpenSplashScreenNinjaGameSignal OnOpenSplashScreen { get; set; }

        [Inject]
        public OpenNinjaGameSignal OnLoadGame { get; set; }

        [Inject]
        public StartNinjaGameSignal OnStartGame { get; set; }

        [Inject]
        public EndNinjaGameSignal OnGameOver { get; set; }

        [Inject]
        public CloseNinjaGameSignal OnUnloadGame { get; set; }

        [Inject]
        public CloseSplashScreenNinjaGameSignal OnCloseSplashscreen { get; set; }

        [Inject]
        public ModelMainGameSplashScreenPayload SplashScreenData { get; set; }

        [Inject]
        public ModelNinjaGameSettings Settings { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // Listeners bound to the view's splash events here are removed in OnRemove with the
            // same delegates, so the two lists must stay in step.
            this.View.StartSplashScreenSettings.OnSplashScreenOpened.AddListener(this.WhenStartSplashOpens);
            this.View.StartSplashScreenSettings.OnSplashScreenBeginsClosing.AddListener(this.WhenStartSplashBeginsClosing);
            this.View.StartSplashScreenSettings.OnSplashScreenClosed.AddListener(this.WhenStartSplashClosed);
            this.View.EndSplashScreenSettings.OnSplashScreenOpened.AddListener(this.WhenEndSplashOpens);
            this.View.EndSplashScreenSettings.OnSplashScreenBeginsClosing.AddListener(this.WhenEndSplashBeginsClosing);
            this.View.EndSplashScreenSettings.OnSplashScreenClosed.AddListener(this.WhenEndSplashClosed);
            this.OnOpenSplashScreen.AddListener(this.WhenSplashScreenBeginsOpening);
            this.OnGameOver.AddListener(this.WhenMiniGameEnds);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            this.View.StartSplashScreenSettings.OnSplashScreenOpened.RemoveListener(this.WhenStartSplashOpens);
            this.View.StartSplashScreenSettings.OnSplashScreenBeginsClosing.RemoveListener(this.WhenStartSplashBeginsClosing);
            this.View.StartSplashScreenSettings.OnSplashScreenClosed.RemoveListener(this.WhenStartSplashClosed);
            this.View.EndSplashScreenSettings.OnSplashScreenOpened.RemoveListener(this.WhenEndSplashOpens);
            this.View.EndSplashScreenSettings.OnSplashScreenBeginsClosing.RemoveListener(this.WhenEndSplashBeginsClosing);
            this.View.EndSplashScreenSettings.OnSplashScreenClosed.RemoveListener(this.WhenEndSplashClosed);
            this.OnOpenSplashScreen.RemoveListener(this.WhenSplashScreenBeginsOpening);
            this.OnGameOver.RemoveListener(this.WhenMiniGameEnds);
        }

        private void WhenSplashScreenBeginsOpening()
        {
            // Resources.Load returns null for a path with no sprite; in that case the title image
            // keeps whatever sprite it already had.
            Sprite splashImage = Resources.Load<Sprite>(this.SplashScreenData.OpenScreenTitleImagePath);
            if (splashImage != null)
            {
                this.View.TitleImage.sprite = splashImage;
            }

            this.View.OpenDescription.text = this.SplashScreenData.OpenScreenInstructions;
            // The score display is reset to zero before the start screen shows, so the previous
            // game's score is not displayed.
            this.View.SetScore(0, true);
            this.View.Splash(SplashScreenView.SplashScreen.StartSplashScreen);
        }

        private void WhenMiniGameEnds()
        {
            // Rewards are built from the points total held in the settings at the moment the game
            // ends.
            this.View.RewardsTable.GenerateContents(this.Settings.Points, this.Settings.MiniGameRewardBuckets, false);
            this.View.Splash(SplashScreenView.SplashScreen.EndSplashScreen);
        }

        private void WhenStartSplashOpens()
        {
            if (this.View.ForceSpecialCanvas != null)
            {
                // The special canvas is hidden and stops taking input while the minigame is
                // loaded; WhenEndSplashBeginsClosing restores all three properties.
                this.View.ForceSpecialCanvas.alpha = 0f;
                this.View.ForceSpecialCanvas.interactable = false;
                this.View.ForceSpecialCanvas.blocksRaycasts = false;
            }
            // Sending this signal lets TimerNinjaGameMediator reset the timer to GameMaxDuration
            // behind the opened splash, before play starts.
            this.OnLoadGame.Dispatch();
        }

        private void WhenStartSplashBeginsClosing()
        {
        }

        private void WhenStartSplashClosed()
        {
            // Play begins only after the start screen has fully closed, and both the timer and the
            // spawner start on this signal.
            this.OnStartGame.Dispatch();
        }

        private void WhenEndSplashOpens()
        {
            this.View.SetScore(this.Settings.Points, false);
        }

        private void WhenEndSplashBeginsClosing()
        {
            if (this.View.ForceSpecialCanvas != null)
            {
                this.View.ForceSpecialCanvas.alpha = 1f;
                this.View.ForceSpecialCanvas.interactable = true;
                this.View.ForceSpecialCanvas.blocksRaycasts = true;
            }
            // The close signal is sent while the end screen still covers the game, and each
            // slashable object destroys itself when it arrives.
            this.OnUnloadGame.Dispatch();
        }

        private void WhenEndSplashClosed()
        {
            this.OnCloseSplashscreen.Dispatch();
        }
    }
}
