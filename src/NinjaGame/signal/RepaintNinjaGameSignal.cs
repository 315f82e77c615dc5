/*
 * A parameterless signal that tells listening views to reread the settings and redraw.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class RepaintNinjaGameSignal : Signal
    {
    }
}
