/*
 * Replaces the base splash screen behaviour for this game. It picks the start or end screen and
 * its settings, and keeps at most one splash coroutine running through _splashHandle. The fade
 * sequence also controls raycast blocking. It raises the settings' opened, begins-closing and
 * closed events, and shows mainGameCanvas only behind the end screen.
 */
using MainGame.context;
using MainGame.controller;
using MainGame.model;
using MainGame.signal;
using MainGame.util;
using MainGame.view;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace NinjaGame.view {
  public class SplashScreenNinjaGameView : MainGame.view.SplashScreenView {
    public CanvasGroup mainGameCanvas;
    protected bool showMainGame;
    public override void Splash (SplashScreen screen) {
      CanvasGroup target = screen == SplashScreen.StartSplashScreen ? StartScreenCanvasGroup : EndScreenCanvasGroup;
      ModelSplashScreenSettings splashSettings = screen == SplashScreen.StartSplashScreen ? StartSplashScreenSettings : EndSplashScreenSettings;
      // The game canvas is shown only while the end screen is up.
      showMainGame = screen == SplashScreen.EndSplashScreen;
      if (_splashHandle != null) {
        StopCoroutine (_splashHandle);
      }

      _splashHandle = StartCoroutine (FadeSplash (target, splashSettings));
    }

    protected override IEnumerator FadeSplash (CanvasGroup splash, ModelSplashScreenSettings splashSettings) {
      // Alpha per second. A FadeDuration of zero skips the fade loops, and alpha is then set
      // directly.
      var fadeSpeed = splashSettings.FadeDuration == 0 ? 0 : 1f / splashSettings.FadeDuration;
      var timer = splashSettings.PreFadeDuration;

      //
      // Wait Pre Fade
      //
      while (timer > 0) {
        timer -= Time.deltaTime;
        yield return null;
      }

      StartScreenCanvasGroup.alpha = EndScreenCanvasGroup.alpha = 0;
      // Only the chosen splash blocks raycasts, and the splash group starts fully transparent
      // before it fades in.
      StartScreenCanvasGroup.blocksRaycasts = EndScreenCanvasGroup.blocksRaycasts = false;
      SplashScreensCanvasGroup.alpha = 0;
      SplashScreensCanvasGroup.blocksRaycasts = true;
      splash.alpha = 1f;
      splash.blocksRaycasts = true;

      while ((SplashScreensCanvasGroup.alpha != 1f) && (fadeSpeed > 0)) {
        SplashScreensCanvasGroup.alpha = Mathf.MoveTowards (SplashScreensCanvasGroup.alpha, 1f, Time.deltaTime * fadeSpeed);
        yield return null;
      }

      SplashScreensCanvasGroup.alpha = 1;
      mainGameCanvas.alpha = showMainGame ? 1 : 0;
      mainGameCanvas.blocksRaycasts = showMainGame;

      splashSettings.OnSplashScreenOpened.Invoke ();

      //Wait on the screen
      _waitingTimer = splashSettings.WaitDuration;
      _waitingForInput = splashSettings.WaitForInput;
      // Keeps the screen up until _waitingForInput is false and _waitingTimer is at or below zero.
      while (_waitingForInput || _waitingTimer > 0) {
        timer -= Time.deltaTime;
        yield return null;
      }

      splashSettings.OnSplashScreenBeginsClosing.Invoke ();
      // Waits one frame after the begins-closing event before the fade-out starts.
      yield return null;

      while ((SplashScreensCanvasGroup.alpha != 0f) && (fadeSpeed > 0)) {
        SplashScreensCanvasGroup.alpha = Mathf.MoveTowards (SplashScreensCanvasGroup.alpha, 0f, Time.deltaTime * fadeSpeed);
        yield return null;
      }
      SplashScreensCanvasGroup.alpha = 0;
      timer = splashSettings.PostFadeDuration;

      //
      // Wait Post Fade
      //
      while (timer > 0) {
        timer -= Time.deltaTime;
        yield return null;
      }

      splashSettings.OnSplashScreenClosed.Invoke ();

      yield return null;
      // Raycast blocking is turned off one frame after the closed event.
      SplashScreensCanvasGroup.blocksRaycasts = false;
    }
  }
}
