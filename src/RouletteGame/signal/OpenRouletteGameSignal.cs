/*
 * Parameterless signal that the wheel mediator dispatches when an enable starts a round.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
    public class OpenRouletteGameSignal : Signal
    {
    }
}
