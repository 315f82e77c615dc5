using strange.extensions.signal.impl;
using UnityEngine;

// Description: Signal to show that someone has logged in
// Dispatcher: Anything but not many things should
public class OnLoginSignal : Signal
{
}
