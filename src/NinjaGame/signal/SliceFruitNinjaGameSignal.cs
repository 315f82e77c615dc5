/*
 * A signal carrying a sliced fruit's point value as an int.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class SliceFruitNinjaGameSignal : Signal<int>
    {
    }
}
