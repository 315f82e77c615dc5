/*
 * A parameterless signal that marks the splash screen closing.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class CloseSplashScreenNinjaGameSignal : Signal
    {
    }
}
