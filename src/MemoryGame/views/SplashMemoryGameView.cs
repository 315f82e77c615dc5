/*
 * Runs the memory game's start and end splash screens as coroutines. Each run waits, fades a
 * CanvasGroup in, shows or hides the game window, holds until a button press or a timeout, fades
 * out, waits again and then invokes an optional callback. RunStartSplash and RunEndSplash share
 * one coroutine slot, so starting either one stops whichever splash is running. The end splash
 * also fills the coin text and the rewards view from Settings first. Settings must be assigned
 * before either run, because the coroutine reads its timings and fade speed from it.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MemoryGame.models;

namespace MemoryGame.views
{
    public class SplashMemoryGameView : View
    {
        public CanvasGroup StartScreen;
        public CanvasGroup EndScreen;
        public Text CoinsText;
        [HideInInspector]
        public UnityEvent OnStartClose = new UnityEvent();
        [HideInInspector]
        public UnityEvent OnEndClose = new UnityEvent();
        /// <summary>
        /// Handle of the running Splash coroutine, kept so that a new run can stop the previous
        /// one.
        /// </summary>
        Coroutine _currentCoroutine;
        
        public ModelMemoryGameSettings Settings { get; set; }
        public CanvasGroup GameWindow;
        public MiniGameRewardsView MiniGameRewardsView;

        public Text InstructionsText;
        /// <summary>
        /// Set by OnEndOrCountinueButtonPressed and cleared by Splash just after the fade-in, so a
        /// press during the pre-wait or the fade-in is discarded.
        /// </summary>
        public bool _endButtPressed;

        public TitleDriftAnimation StartTitleDriftAnimation;
        public ButtonPulseAnimation StartButtonAnimation;
        public TitleDriftAnimation GameOverDriftAnimation;
        public ButtonPulseAnimation CountineButtonAnimation;

        public void OnEndOrCountinueButtonPressed()
        {
            _endButtPressed = true;
        }

        /// <summary>
        /// Shows StartScreen and, once it is fully faded in, reveals the game window because
        /// showGame is true. With waitForInput true, the splash stays up until the button is
        /// pressed, whatever the duration.
        /// </summary>
        public void RunStartSplash(bool waitForInput = true,
                                   float duration = 10,
                                   UnityEngine.Events.UnityAction callback = null)
        {
            if (_currentCoroutine != null)
                StopCoroutine(_currentCoroutine);

            _currentCoroutine = StartCoroutine(Splash(StartScreen,
                                                      true,
                                                      waitForInput,
                                                      duration,
                                                      callback));
        }

        public void RunEndSplash(bool waitForInput = true,
                                 float duration = 10,
                                 UnityEngine.Events.UnityAction callback = null)
        {
            if (_currentCoroutine != null)
                StopCoroutine(_currentCoroutine);

            // The coins are written before the coroutine starts, so the end screen already shows
            // the final value when it begins to fade in.
            CoinsText.text = Settings.CurrentCoins.ToString();            
			MiniGameRewardsView.GenerateContents(Settings.CurrentCoins,
			                                     Settings.MiniGameRewardBuckets,
			                                     false
			);
            
            _currentCoroutine = StartCoroutine(Splash(EndScreen,
                                                      false,
                                                      waitForInput,
                                                      duration,
                                                      callback));
        }

        /// <summary>
        /// Each phase counts elapsed time with Time.deltaTime, so it follows the scaled game clock.
        /// With a time scale of 0, the timed waits and both fades stall.
        /// </summary>
        public IEnumerator Splash(CanvasGroup splash,
                                  bool showGame,
                                  bool waitForInput,
                                  float duration,
                                  UnityAction callback)
        {
            //wait for a bit after the minigame opens before fading in
            float timer = Settings.SplashPreFadeDuration;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }

            //fade-in
            splash.interactable = true;
            splash.blocksRaycasts = true;
            // Both screens are reset to transparent, not only the target, so the other screen
            // vanishes at once and the fade starts from 0.
            EndScreen.alpha = StartScreen.alpha = 0;            
            while (splash.alpha < 1)
            {
                // MoveTowards steps by SplashFadeSpeed per second and clamps at 1, so the loop
                // ends on exactly 1. For example, a speed of 2 takes about half a second.
                splash.alpha = Mathf.MoveTowards(splash.alpha, 1, Time.deltaTime * Settings.SplashFadeSpeed);
                yield return null;
            }

            //show the game
            GameWindow.alpha = showGame ? 1 : 0;
            // The start splash makes the game window visible and clickable behind the fading
            // splash. The end splash hides the window and turns off its input.
            GameWindow.interactable = GameWindow.blocksRaycasts = showGame;

            //update button
            _endButtPressed = false;

            //wait for input
            timer = duration;
            // The loop runs while input is awaited or time remains. With waitForInput false it
            // exits after duration seconds; with true, only a press ends it. For example, duration
            // 10 with waitForInput false holds for about 10 seconds unless the button is pressed
            // sooner.
            while (waitForInput || timer > 0)
            {
                timer -= Time.deltaTime;
                // A press clears both loop conditions at once, so the fade-out starts on the next
                // frame.
                if (_endButtPressed)
                {
                    waitForInput = false;
                    timer = 0;
                }
                yield return null;
            }

            //fade out
            while (splash.alpha > 0)
            {
                splash.alpha = Mathf.MoveTowards(splash.alpha, 0, Time.deltaTime * Settings.SplashFadeSpeed);
                yield return null;
            }

            // Input is turned off only after the splash is fully transparent, so the screen stays
            // clickable while it fades out.
            splash.interactable = false;
            splash.blocksRaycasts = false;

            //occlude the fade for a bit after
            timer = Settings.SplashPostFadeDuration;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }

            // The callback runs only if the coroutine reaches this point. A run stopped by a new
            // RunStartSplash or RunEndSplash never invokes its callback.
            if (callback != null)
                callback.Invoke();

        }
    }
}
