/*
 * A parameterless signal for starting a round of the ninja game.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class StartNinjaGameSignal : Signal
    {
    }
}
