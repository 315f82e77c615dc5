/*
 * Declares a StrangeIoC signal that passes one int to its listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine;

public class EndSplashScreenSignal : Signal<int>
{
}
