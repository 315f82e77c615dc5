/*
 * Signal that carries a single string message payload.
 */
using strange.extensions.signal.impl;

public class LogSignal : Signal<string> {
	
}
