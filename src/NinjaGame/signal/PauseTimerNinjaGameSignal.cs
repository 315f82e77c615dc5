/*
 * A signal carrying one bool, the pause flag; the end-game command dispatches true.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class PauseTimerNinjaGameSignal : Signal<bool>
    {
    }
}
