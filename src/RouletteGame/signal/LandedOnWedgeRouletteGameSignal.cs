/*
 * Carries the wedge model the wheel view reported landing on.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using RouletteGame.model;

namespace RouletteGame.signal
{
    public class LandedOnWedgeRouletteGameSignal : Signal<WedgeRouletteGameModel>
    {
    }
}
