/*
 * Holds splash screen data: a payload component with the opening screen's title image path and
 * instructions, and per-screen settings whose timings and events SplashScreenView uses for its
 * fade, hold and close sequence.
 */
using System;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine;

namespace MainGame.model
{
	///<summary>
	///Model used to pass context through to the Splash Screen View
	///</summary>
	public class ModelMainGameSplashScreenPayload:MonoBehaviour
	{
        [Tooltip("A Resources path to the image which represents the title for the minigame")]
        public string OpenScreenTitleImagePath;

        [Tooltip("Holds the instructions that will be passed to the open splash screen")]
        public string OpenScreenInstructions;
    }
    ///<summary>
    ///Model used to pass through data though to the splash screen
    ///</summary>
    [Serializable]
    public class ModelSplashScreenSettings
	{
        [Tooltip("seconds to wait before it begins to transition of a splash screen")]
       public float PreFadeDuration;

		/// <summary>
		/// A value of 0 makes SplashScreenView skip both fade loops and snap alpha. Otherwise alpha
		/// moves 1/FadeDuration per second, so the default fade takes 1 second.
		/// </summary>
		[Tooltip("seconds it takes to transition a splash screen")]
		public float FadeDuration = 1;

		[Tooltip("seconds to wait after it finished a transition of a splash screen")]
		public float PostFadeDuration = 0.5f;

		/// <summary>
		/// The hold lasts until this timer runs out and WaitForInput is false.
		/// ContinueOnPointerClick clears both, which ends the hold at once.
		/// </summary>
		[Tooltip("how many seconds it waits on a splash screen without input")]
		public float WaitDuration = 5;

		[Tooltip("how many seconds it waits on a splash screen without input")]
		public bool WaitForInput = true;

		[HideInInspector] public UnityEvent OnSplashScreenOpened = new UnityEvent();
		[HideInInspector] public UnityEvent OnSplashScreenBeginsClosing = new UnityEvent();
		[HideInInspector] public UnityEvent OnSplashScreenClosed = new UnityEvent();
	}
}
