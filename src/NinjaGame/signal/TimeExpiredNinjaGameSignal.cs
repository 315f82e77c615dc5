/*
 * A parameterless signal for the game timer running out.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class TimeExpiredNinjaGameSignal : Signal
    {
    }
}
