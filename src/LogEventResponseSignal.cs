/*
 * Strange signal that carries a PlayFab LogEventResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class LogEventResponseSignal
	: Signal<LogEventResult>
{}
