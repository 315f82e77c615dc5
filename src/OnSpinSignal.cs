using strange.extensions.signal.impl;

// Description: A key signal that contains all the information for the spin results
// Dispatcher: spin command
// Listener: Almost anything you want to be affected by a spin event
public class OnSpinSignal : Signal<SpinResultsData>
{
}
