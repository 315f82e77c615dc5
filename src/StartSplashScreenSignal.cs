/*
 * Obsolete StrangeIoC signal that carries one SplashScreenData value to its listeners.
 */
using System;
using strange.extensions.signal.impl;
using BE;

[Obsolete("Depreciated, use SplashScreenServicer instead", false)]
public class StartSplashScreenSignal : Signal<SplashScreenData>
{
}
