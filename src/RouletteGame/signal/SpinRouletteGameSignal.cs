/*
 * Parameterless signal that the wheel mediator dispatches after a spin actually starts.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
    public class SpinRouletteGameSignal : Signal
    {
    }
}
