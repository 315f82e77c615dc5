/*
 * Signal carrying a bool: true activates the spin button and deactivates the quit button.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
    public class EnableControlsRouletteGameSignal : Signal<bool>
    {
        
    }
}
