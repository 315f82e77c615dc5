/*
 * Payload-free signal; dispatching it runs whatever commands are bound to it.
 */
using strange.extensions.signal.impl;

public class LoadPlayFabDataSignal: Signal
{
}
