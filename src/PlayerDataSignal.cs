using strange.extensions.signal.impl;
using System.Collections.Generic;

// Description: A signal to send config data to the signals 
// Dispatcher: Anything you want to send custom data
// Listener: Anything you want to receive custom data from
public class PlayerDataSignal : Signal<string, Dictionary<string, object>>
{
}
