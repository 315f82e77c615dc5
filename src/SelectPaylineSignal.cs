/*
 * Declares a StrangeIoC signal that passes one int to its listeners.
 */
using strange.extensions.signal.impl;

public class SelectPaylineSignal : Signal<int>
{
}
