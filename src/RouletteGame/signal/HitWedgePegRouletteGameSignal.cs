/*
 * Carries the rotation speed the wheel view reports when it hits a peg.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
    public class HitWedgePegRouletteGameSignal : Signal<float>
    {
    }
}
