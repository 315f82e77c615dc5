/*
 * Strange signal with no payload, dispatched only to notify its listeners.
 */
using strange.extensions.signal.impl;

public class CheckLoginStatusSignal : Signal
{
}
