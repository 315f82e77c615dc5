using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    /// <summary>
    /// A parameterless signal dispatched when the show-window signal names the ninja game window.
    /// </summary>
    public class OpenSplashScreenNinjaGameSignal : Signal
    {


    }




}
