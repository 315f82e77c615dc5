/*
 * A parameterless signal for opening the game; several mediators reset or show their views when it
 * fires.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class OpenNinjaGameSignal : Signal
    {
    }
}
