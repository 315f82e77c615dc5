using strange.extensions.signal.impl;

// Description: Signal to force spin deactivity over interactions
public class ForceSpinDeactiveSignal : Signal
{
}
