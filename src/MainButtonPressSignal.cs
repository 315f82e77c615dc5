using strange.extensions.signal.impl;
using UnityEngine;

// Description: A signal to show when the center spin button is pressed
// Dispatcher: Mouse events
// Listener: MainButtonPressCommand
public class MainButtonPressSignal : Signal
{
}
