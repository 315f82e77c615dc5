/*
 * Parameterless signal that ends a round; the wedge command raises it.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
    public class EndRouletteGameSignal : Signal
    {
    }
}
