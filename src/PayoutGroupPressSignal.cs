using strange.extensions.signal.impl;
using UnityEngine;

// Description: A signal to show the collective from specific UI buttons.
// Dispatcher: Mouse events
// Listener: btnPressCommand
public class PayoutGroupPressSignal : Signal<int>
{
}
