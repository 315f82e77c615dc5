/*
 * Declares a StrangeIoC signal that passes one int to its listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine;

public class GameStateChangeSignal : Signal<int>
{
}
