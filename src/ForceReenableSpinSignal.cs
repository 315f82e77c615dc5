/*
 * Declares a StrangeIoC signal with no payload; listeners receive no arguments.
 */
using strange.extensions.signal.impl;
public class ForceReenableSpinSignal : Signal
{
}
