/*
 * Parameterless signal; the mediator cleans up and CloseCandyCatchGameCommand runs.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace CandyCatch
{
    public class CloseCandyCatchGameSignal : Signal { }
}
