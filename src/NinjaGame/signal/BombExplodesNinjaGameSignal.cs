/*
 * A parameterless signal dispatched when a bomb is hit; it makes the registered bombs and fruit
 * explode.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class BombExplodesNinjaGameSignal : Signal
    {
    }
}
