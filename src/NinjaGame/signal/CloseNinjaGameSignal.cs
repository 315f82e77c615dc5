/*
 * A parameterless signal for closing the game; its listeners stop the music, hide the window and
 * explode fruit.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class CloseNinjaGameSignal : Signal
    {
    }
}
