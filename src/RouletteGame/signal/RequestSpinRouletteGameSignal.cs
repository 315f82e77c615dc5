/*
 * Raised by the spin button; the wheel spins only between open and end.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
    public class RequestSpinRouletteGameSignal : Signal
    {
        
    }
}
