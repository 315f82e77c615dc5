/*
 * Declares a StrangeIoC signal that passes one bool to its listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

public class UpdatePaylineSignal : Signal<bool>
{
}
