/*
 * Shows a start or end splash panel by fading a CanvasGroup in, holding it until a button press or
 * a timer ends, fading it out, and then invoking a callback. RunStartSplash and RunEndSplash each
 * stop any running splash coroutine before starting a new one, so only one Splash sequence drives
 * the panels at a time. The end variant first fills the coin text and rewards view from Settings.
 * Settings must be assigned before either is called, because Splash reads its delays and fade
 * speed. The button handler only sets a flag that the hold loop polls each frame.
 */
using System.Collections;
using CandyCatch.Views;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CandyCatch
{
    public class SplashCandyCatchGameView : View
    {
        public CanvasGroup StartScreen;
        public CanvasGroup EndScreen;
        public CanvasGroup GameWindow;

        public MiniGameRewardsView MiniGameRewardsView;
        public Text InstructionsText;
        public Text FinalCoinsText;
        public bool _endButtPressed = false;

        private Coroutine _currentCoroutine;
        public CandyCatchGameSettings Settings { get; set; }

        public TitleDriftAnimation StartTitleDriftAnimation;
        public ButtonPulseAnimation StartButtonAnimation;

        public TitleDriftAnimation GameOverDriftAnimation;
        public ButtonPulseAnimation CountineButtonAnimation;

        public void OnEndOrCountinueButtonPressed()
        {
            // Splash clears this flag after the fade-in, so a press during the pre-delay or the
            // fade-in is discarded.
            _endButtPressed = true;
        }

        public void RunStartSplash(bool waitForInput = true, float duration = 10, UnityAction callback = default)
        {
            if (_currentCoroutine != null) StopCoroutine(_currentCoroutine);
            // Passing true for showGame makes the game window visible and interactive once the
            // start screen is fully shown.
            _currentCoroutine = StartCoroutine(Splash(StartScreen, true, waitForInput, duration, callback));
        }

        public void RunEndSplash(bool waitForInput = true, float duration = 10, UnityAction callback = default)
        {
            if (_currentCoroutine != null) StopCoroutine(_currentCoroutine);
            FinalCoinsText.text = Settings.CurrentCoins.ToString();
            MiniGameRewardsView.GenerateContents(Settings.CurrentCoins, Settings.MiniGameRewardBuckets, false);
            // showGame is false here, so the game window is hidden and blocks no input while the
            // end screen is up.
            _currentCoroutine = StartCoroutine(Splash(EndScreen, default, waitForInput, duration, callback));
        }

        public IEnumerator Splash(CanvasGroup splash, bool showGame, bool waitForInput, float duration,
            UnityAction callback)
        {
            var timer = Settings.SplashPreFadeDuration;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                yield return default;
            }

            splash.interactable = true;
            splash.blocksRaycasts = true;
            // Both screens are zeroed so the fade always starts from transparent, even if a
            // stopped coroutine left one partly visible.
            StartScreen.alpha = EndScreen.alpha = default;
            while (splash.alpha < 1f)
            {
                // MoveTowards never overshoots 1; for example, with SplashFadeSpeed 2 at 60 fps,
                // alpha rises about 0.033 per frame and is full after about 30 frames.
                splash.alpha = Mathf.MoveTowards(splash.alpha, 1f, Time.deltaTime * Settings.SplashFadeSpeed);
                yield return default;
            }

            GameWindow.alpha = (showGame ? 1 : 0);
            GameWindow.interactable = GameWindow.blocksRaycasts = showGame;
            _endButtPressed = default;
            timer = duration;
            // With waitForInput true, only a button press ends the hold; otherwise the duration
            // also ends it. A press clears both conditions, so the loop exits on its next check.
            while (waitForInput || timer > 0)
            {
                timer -= Time.deltaTime;
                if (_endButtPressed)
                {
                    waitForInput = default;
                    timer = default;
                }

                yield return default;
            }

            while (splash.alpha > 0)
            {
                splash.alpha = Mathf.MoveTowards(splash.alpha, 0, Time.deltaTime * Settings.SplashFadeSpeed);
                yield return default;
            }

            // Input is turned off only after the panel is fully transparent.
            splash.interactable = splash.blocksRaycasts = default;

            timer = Settings.SplashPostFadeDuration;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                yield return default;
            }

            // The callback defaults to null, so the null-conditional call is needed.
            callback?.Invoke();
        }
    }
}
