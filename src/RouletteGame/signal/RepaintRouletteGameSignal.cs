/*
 * Parameterless signal that prompts the counters and bonus slider to refresh from settings.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
    public class RepaintRouletteGameSignal : Signal
    {
        
    }
}
