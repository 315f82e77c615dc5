/*
 * Signal that carries a single string, the warning message payload.
 */
using strange.extensions.signal.impl;

public class LogWarningSignal : Signal<string> {
	
}
