/*
 * Fades one splash CanvasGroup in, holds it, fades it out and then runs a callback, all in one
 * coroutine per screen. Splash recenters the game root, stops any coroutine already running for
 * the same screen, and starts FadeSplash. FadeSplash waits PreFadeDuration, hides both splash
 * screens, and fades the given one to full alpha. It then shows or hides the game window according
 * to showGame and holds until WaitDuration runs out or the end/continue button is pressed. After
 * fading out it waits PostFadeDuration before calling back.
 */
#region using

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using RouletteGame.model;



#endregion

namespace RouletteGame.view {
	/// <summary>
	/// animates the start and end splash screens
	/// <summary>
	public class SplashRouletteGameView : View {

		#region Public Member Variables

		public MiniGameRewardsView MiniGameRewardsView;

		[Tooltip("how many seconds it waits on a splash screen without input")]
		public float WaitDuration = 5.0f;

		[Tooltip("seconds to wait before it begins to transition of a splash screen")]
		public float PreFadeDuration;

		[Tooltip("seconds it takes to transition a splash screen")]
		public float FadeDuration = 1.0f;

		[Tooltip("seconds to wait after it finished a transition of a splash screen")]
		public float PostFadeDuration = 0.5f;

		public CanvasGroup StartScreen;

		[Tooltip("reference to the end splash screen")]
		public CanvasGroup EndScreen;

		[Tooltip("reference to the canvas window storing the game elements")]
		public CanvasGroup GameWindow;

		[Tooltip("reference to the canvas window at the root of the game")]
		public CanvasGroup GameRoot;

		public Text InstructionText;

		#endregion

		#region Private Member Variables

		Vector3 _startPos;
		/// <summary>
		/// Set by OnEndOrCountinueButtonPressed and cleared by FadeSplash only after the fade-in,
		/// so a press during the pre-fade or the fade-in is discarded.
		/// </summary>
		public bool _endButtPressed;
		/// <summary>
		/// One running fade per CanvasGroup: calling Splash again for the same screen restarts it,
		/// while different screens can fade at the same time.
		/// </summary>
		private Dictionary<CanvasGroup, Coroutine> _handles
			= new Dictionary<CanvasGroup, Coroutine>();

		#endregion

		#region delegates

		public TitleDriftAnimation StartTitleDriftAnimation;
		public ButtonPulseAnimation StartButtonAnimation;
		public TitleDriftAnimation GameOverDriftAnimation;
		public ButtonPulseAnimation CountineButtonAnimation;

		#endregion

		#region Public Methods

		public void OnEndOrCountinueButtonPressed() {
			_endButtPressed = true;
		}

		public void Splash(CanvasGroup splashScreen, ModelRouletteGameSettings Settings, bool showGame, bool waitForInput, UnityEngine.Events.UnityAction callback) {
			(GameRoot.transform as RectTransform).anchoredPosition = Vector2.zero;

			Coroutine handle = null;
			if (_handles.TryGetValue(splashScreen, out handle) && handle != null) {
				StopCoroutine(handle);
			}

			_handles[splashScreen] = StartCoroutine(FadeSplash(splashScreen, Settings, showGame, waitForInput, callback));
		}

		#endregion

		#region Private Methods

		IEnumerator FadeSplash(CanvasGroup splash, ModelRouletteGameSettings Settings, bool showGame, bool waitForInput, UnityEngine.Events.UnityAction callback) {
			// A FadeDuration of zero gives speed zero, which skips both fade loops instead of
			// dividing by zero; the splash is then shown at full alpha at once.
			float fadeSpeed = (FadeDuration == 0f) ? 0f : 1f / FadeDuration;
			float timer = PreFadeDuration;
			while (timer > 0.0f) {
				timer -= Time.deltaTime;
				yield return null;
			}

			splash.interactable = true;
			splash.blocksRaycasts = true;
			// If the faded screen is StartScreen or EndScreen, this also makes it fade in from
			// zero rather than from its current alpha.
			StartScreen.alpha = EndScreen.alpha = 0f;

			while (splash.alpha < 1.0f && fadeSpeed > 0f) {
				splash.alpha = Mathf.MoveTowards(splash.alpha, 1.0f, Time.deltaTime * fadeSpeed);
				yield return null;
			}
			if (fadeSpeed == 0f) {
				splash.alpha = 1.0f;
			}

			// allow game-play if requested
			GameWindow.alpha = showGame ? 1f : 0f;
			GameWindow.interactable = GameWindow.blocksRaycasts = showGame;

			_endButtPressed = false;

			timer = WaitDuration;
			// With waitForInput the timer is ignored and only the button ends the hold; otherwise,
			// with WaitDuration 5, the hold ends after about five seconds or at the first press.
			while (waitForInput || timer > 0.0f) {
				timer -= Time.deltaTime;
				if(_endButtPressed) {
					waitForInput = false;
					timer = 0f;
				}
				yield return null;
			}
			while (splash.alpha > 0.0f && fadeSpeed > 0) {
				splash.alpha = Mathf.MoveTowards(splash.alpha, 0.0f, Time.deltaTime * fadeSpeed);
				yield return null;
			}
			if (fadeSpeed == 0f) {
				splash.alpha = 0.0f;
			}

			splash.interactable = false;
			splash.blocksRaycasts = false;

			timer = PostFadeDuration;

			while (timer > 0.0f) {
				timer -= Time.deltaTime;
				yield return null;
			}

			if (callback != null) {
				callback();
			}
		}

		#endregion

	}
}
