/*
 * Runs the start and end splash screens. On open, it plays the title, button and game-over
 * animations and shows the start screen with a delegate that dispatches the play signal. On end,
 * it fills the rewards view from the current coins and reward buckets and shows the end screen
 * with a delegate that dispatches the close signal.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using RouletteGame.view;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace RouletteGame.mediator
{
    public class SplashRouletteGameMediator : Mediator
    {
        [Inject] public SplashRouletteGameView View { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public OpenRouletteGameSignal OnOpen { get; set; }
        [Inject] public EndRouletteGameSignal OnEnd { get; set; }
        [Inject] public PlayRouletteGameSignal OnPlay { get; set; }
        [Inject] public CloseRouletteGameSignal OnClose { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            OnOpen.AddListener(WhenGameOpens);
            OnEnd.AddListener(WhenGameEnds);
        }


        public override void OnRemove()
        {
            base.OnRemove();

            OnOpen.RemoveListener(WhenGameOpens);
            OnEnd.RemoveListener(WhenGameEnds);
        }

        void WhenGameOpens()
        {
            Debug.Log("!!!");
            View.StartTitleDriftAnimation.Play();
            View.StartButtonAnimation.Play();
            View.GameOverDriftAnimation.Play();
            View.CountineButtonAnimation.Play();
            View.Splash( View.StartScreen, Settings, true, true, PlayGame);
        }

        void WhenGameEnds()
        {
            // Rewards are generated before the end screen is shown, so the screen opens with
            // contents built from the final coin count.
            View.MiniGameRewardsView.GenerateContents(Settings.CurrentCoins, Settings.MiniGameRewardBuckets,false);
            View.Splash(View.EndScreen, Settings, false, false, CloseGame);
            
        }

        void PlayGame()
        {
            OnPlay.Dispatch();
        }

        void CloseGame()
        {
            OnClose.Dispatch();
        }
    }
}
