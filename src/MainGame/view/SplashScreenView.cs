using System.Collections;
using MainGame.model;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace MainGame.view
{

	/// <summary>
	/// Shows one of two splash screens inside a shared parent canvas group: pre-wait, fade in,
	/// hold, fade out, post-wait, with events raised between the steps.
	/// </summary>
	public class SplashScreenView : View
	{
		public enum SplashScreen
		{
			StartSplashScreen,
			EndSplashScreen,
		}

		[Tooltip("The Canvas Group that controls both Splash Screens")]
		public CanvasGroup SplashScreensCanvasGroup;

        [Tooltip("The Canvas Group that controls the Start Splash Screen")]
        public CanvasGroup StartScreenCanvasGroup;

        [Tooltip("The Canvas Group that controls the End Splash Screen")]
        public CanvasGroup EndScreenCanvasGroup;

        [Tooltip("Reference to the image that represents the game's title in the Open Screen")]
        public Image TitleImage;

        [Tooltip("Reference to the text area that represents the game's description in the Open Screen")]
        public Text OpenDescription;

        [Tooltip("Reference to the text area that final score points gained in the End Splash screen")]
        public Text PointScore;

        [Tooltip("Reference MinigameRewardsView in the child")]
        public MiniGameRewardsView RewardsTable;

        public CanvasGroup ForceSpecialCanvas;

        public ModelSplashScreenSettings StartSplashScreenSettings;
		public ModelSplashScreenSettings EndSplashScreenSettings;

		protected float _currentPoints;
		protected bool _waitingForInput;
		protected float _waitingTimer;
		protected Coroutine _splashHandle;
		protected Coroutine _pointsHandle;
		protected float _pointLerpSpeed=0.05f;
		protected float _pointMoveSpeed=5;

		public virtual void Splash(SplashScreen screen)
		{
			// Anything other than StartSplashScreen uses the end screen and its settings.
			CanvasGroup splash = screen == SplashScreen.StartSplashScreen ? StartScreenCanvasGroup : EndScreenCanvasGroup;
			ModelSplashScreenSettings splashSettings = screen == SplashScreen.StartSplashScreen ? StartSplashScreenSettings : EndSplashScreenSettings;

			// Stops a running sequence so two coroutines never drive the shared parent alpha at
			// once; the new sequence starts again from its pre-fade wait.
			if (_splashHandle != null)
			{
				StopCoroutine(_splashHandle);
			}
			_splashHandle = StartCoroutine(FadeSplash(splash,splashSettings));
		}

		/// <summary>
		/// A new score cancels any running count animation; the count goes on from the value shown
		/// now, not from zero.
		/// </summary>
		public virtual void SetScore(int score,bool instantly=false)
		{
			if (_pointsHandle != null)
			{
				StopCoroutine(_pointsHandle);
			}
			
			if (instantly)
			{
				_currentPoints = score;
				// The text shows the whole part only, e.g. 12.9 shows as 12.
				PointScore.text = Mathf.FloorToInt(_currentPoints).ToString();
			}
			else 
			{
				_pointsHandle = StartCoroutine(AnimatePoints(score));
			}
		}

		/// <summary>
		/// Clears both wait conditions, so a tap ends the hold at once even if WaitDuration has not
		/// run out.
		/// </summary>
		public virtual void ContinueOnPointerClick()
		{
			_waitingForInput = false;
			_waitingTimer = 0;
		}

		protected virtual IEnumerator FadeSplash(CanvasGroup splash, ModelSplashScreenSettings splashSettings)
		{
			// Alpha change per second, e.g. FadeDuration 0.5 gives 2 per second, so a full fade
			// takes 0.5 s. Zero skips the fade loops.
			float fadeSpeed = splashSettings.FadeDuration == 0 ? 0 : 1 / splashSettings.FadeDuration;

			//Pauses for a certain amount of seconds 
			//PreFadeDuration is the amount of seconds to wait before transitioning a SplashScreen
			float timer = splashSettings.PreFadeDuration;
			while (timer > 0)
			{
				timer -= Time.deltaTime;
				yield return null;
			}

			//sets the opacity for both splash screens' canvasGroups to 0
			StartScreenCanvasGroup.alpha = 0;
			StartScreenCanvasGroup.blocksRaycasts = false;
			EndScreenCanvasGroup.alpha = 0;
			EndScreenCanvasGroup.blocksRaycasts = false;
			
			// The parent starts fully transparent, so the chosen screen fades in from zero.
			SplashScreensCanvasGroup.alpha = 0;

			splash.alpha = 1;
			splash.blocksRaycasts = true;

			//slowly fades the two splash screens' canvasGroupsin the opacity until it reaches 1
			while (SplashScreensCanvasGroup.alpha != 1 && fadeSpeed>0)
            {
               SplashScreensCanvasGroup.alpha = Mathf.MoveTowards(SplashScreensCanvasGroup.alpha, 1, Time.deltaTime * fadeSpeed);
				yield return null;                
			}
			// Sets the exact end value, which also covers the instant case when fadeSpeed is 0.
			SplashScreensCanvasGroup.alpha = 1;

			//invokes the events of the SplashScreenSettings and passes control to another class
			splashSettings.OnSplashScreenOpened.Invoke();
			// Timer and input flag are set only after the Opened event, so a tap during the
			// fade-in is overwritten here.
			_waitingTimer = splashSettings.WaitDuration;
			_waitingForInput = splashSettings.WaitForInput;

			// Keeps holding while input is still awaited or time remains. With WaitForInput on,
			// only ContinueOnPointerClick ends the hold; with it off, WaitDuration does.
			while (_waitingForInput || _waitingTimer > 0)
			{
				_waitingTimer -= Time.deltaTime;
				yield return null;
			}

			//invokes the event that the splash screen is closing
			splashSettings.OnSplashScreenBeginsClosing.Invoke();
			// Gives listeners of BeginsClosing one frame before the fade-out starts.
			yield return null;


			//Once it will begin closing, the fading stars getting back to opacity zero
			//until it gets to 0 and its not supposed to do anything
			while (SplashScreensCanvasGroup.alpha != 0 && fadeSpeed > 0)
            {
               SplashScreensCanvasGroup.alpha = Mathf.MoveTowards(SplashScreensCanvasGroup.alpha, 0, Time.deltaTime * fadeSpeed);
				yield return null;
			}
			// Sets the exact end value for the instant case.
			SplashScreensCanvasGroup.alpha = 0;


			//waits for a certain number of seconds
			//PostFadeDUration is the number of seconds it waits before invoking the close event
			timer = splashSettings.PostFadeDuration;
			while (timer > 0)
			{
				timer -= Time.deltaTime;
				yield return null;
			}

			//invokes splash closed event
			splashSettings.OnSplashScreenClosed.Invoke();
			// Lets one frame pass after the Closed event before the coroutine ends.
			yield return null;
		}

		/// <summary>
		/// Animates the points attributed to the end splash screen
		/// </summary>
		/// <param name="targetScore">Target score.</param>
		protected virtual IEnumerator AnimatePoints(float targetScore)
		{
			//loops until the current points is equal to the target score
			while ( _currentPoints != targetScore)
			{
				//to adjust the way the numbers are animated, Lerp and MoveTowards
				_currentPoints = Mathf.Lerp(_currentPoints, targetScore, _pointLerpSpeed);
				// Lerp closes 5% of the gap each frame, and MoveTowards adds at least 5 points a
				// second, so the value lands exactly on the target and the loop ends. From 0 to
				// 1000, the first frame's Lerp alone reaches 50.
				_currentPoints = Mathf.MoveTowards(_currentPoints, targetScore, Time.deltaTime * _pointMoveSpeed);
				
				//passes the current points value unto its UI element 
				PointScore.text = Mathf.FloorToInt(_currentPoints).ToString();
				yield return null;
			}
		}
	}
}
