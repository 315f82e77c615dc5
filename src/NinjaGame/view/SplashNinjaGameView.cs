/*
 * Shows a splash screen inside a shared splash group and runs a callback when it is done. Splash
 * starts one FadeSplash coroutine for each splash canvas group, replacing any that is still
 * running for that group. The coroutine waits, shows the chosen screen, and fades the shared group
 * in. It sets the game window's visibility, waits for time or input, fades the group out, waits
 * again, and then calls the callback.
 */
using MainGame.view;
using NinjaGame.controller;
using NinjaGame.model;
using NinjaGame.signal;
using NinjaGame.view;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace NinjaGame.view {
  public class SplashNinjaGameView : View {
    [Tooltip ("seconds to wait before it begins to transition of a splash screen")]
    public float PreFadeDuration;
    [Tooltip ("seconds it takes to transition a splash screen")]
    public float FadeDuration = 1f;
    [Tooltip ("seconds to wait after it finished a transition of a splash screen")]
    public float PostFadeDuration = 0.5f;
    [Tooltip ("how many seconds it waits on a splash screen without input")]
    public float WaitDuration = 5f;
    [Tooltip ("reference to all splash screens")]
    public CanvasGroup SplashScreens;
    public MiniGameRewardsView MiniGameRewardsView;
    public CanvasGroup StartScreen;
    [Tooltip ("reference to the end splash screen")]
    public CanvasGroup EndScreen;
    [Tooltip ("reference to the canvas window storing the game elements")]
    public CanvasGroup GameWindow;
    [Tooltip ("reference to the canvas window at the root of the game")]
    public CanvasGroup GameRoot;

    /// <summary>
    /// The running coroutine for each splash canvas group, so that a repeated Splash on the same
    /// group restarts it.
    /// </summary>
    private Dictionary<CanvasGroup, Coroutine> _handles = new Dictionary<CanvasGroup, Coroutine> ();

    #region Public
    public void Splash (CanvasGroup splashScreen, bool showGame, bool waitForInput, UnityAction callback) {
      ((RectTransform) GameRoot.transform).anchoredPosition = Vector2.zero;
      // Only the coroutine for this group is stopped, so coroutines for different groups can run
      // at the same time and share the same SplashScreens alpha.
      if (_handles.ContainsKey (splashScreen) && _handles [splashScreen] != null) {
        StopCoroutine (_handles [splashScreen]);
      }

      _handles [splashScreen] = StartCoroutine (FadeSplash (splashScreen, showGame, waitForInput, callback));
    }
    #endregion

    #region Private
    private System.Collections.IEnumerator FadeSplash (CanvasGroup splash, bool showGame, bool waitForInput, UnityAction callback) {
      // The fade speed is alpha per second. A FadeDuration of 0.5 gives 2, so the fade takes half
      // a second. A FadeDuration of zero gives 0, which skips both fade loops and sets alpha
      // straight away.
      var fadeSpeed = FadeDuration == 0 ? 0 : 1f / FadeDuration;
      var timer = PreFadeDuration;

      //Wait pre-fade
      while (timer > 0) {
        timer -= Time.deltaTime;
        yield return null;
      }

      // Both the start and end screens are hidden before the requested one is shown, so only that
      // one is visible.
      StartScreen.alpha = EndScreen.alpha = 0;
			
      //Fade in splash screens
      splash.alpha = 1f;

      while (SplashScreens.alpha < 1f && fadeSpeed > 0) {
        SplashScreens.alpha = Mathf.MoveTowards (SplashScreens.alpha, 1f, Time.deltaTime * fadeSpeed);
        yield return null;
      }

      SplashScreens.alpha = 1f;

      GameWindow.alpha = showGame ? 1 : 0;
      // The game window is shown and can take input only when showGame is set.
      GameWindow.interactable = GameWindow.blocksRaycasts = showGame;

      //Wait on the screen
      timer = WaitDuration;
      // Waits until WaitDuration has run out and, if waitForInput is set, until a key is pressed.
      // A key press ends the wait at once, even if time remains.
      while ((waitForInput || timer > 0)) {
        timer -= Time.deltaTime;
        if (Input.anyKeyDown) {
          waitForInput = false;
          timer = 0;
        }
        yield return null;
      }

      while (SplashScreens.alpha > 0f && fadeSpeed > 0) {
        SplashScreens.alpha = Mathf.MoveTowards (SplashScreens.alpha, 0f, Time.deltaTime * fadeSpeed);
        yield return null;
      }
      SplashScreens.alpha = 0f;
      timer = PostFadeDuration;

      //Wait post-fade
      while (timer > 0) {
        timer -= Time.deltaTime;
        yield return null;
      }

      //Run the callback
      if (callback != null) {
        callback ();
      }
    }

    protected override void OnDestroy () {
      base.OnDestroy ();
      if (Context.firstContext != null) {
        Context.firstContext.RemoveView (this);
      }
    }
    #endregion
  }
}
