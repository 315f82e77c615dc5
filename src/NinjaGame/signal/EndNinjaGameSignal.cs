/*
 * A parameterless signal that the bomb and time-expiry commands dispatch to end the game.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class EndNinjaGameSignal : Signal
    {
    }
}
