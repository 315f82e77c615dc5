/*
 * Parameterless signal dispatched by the start screen's play delegate.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
    public class PlayRouletteGameSignal : Signal
    {
        
    }
}
