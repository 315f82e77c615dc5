/*
 * Strange signal that carries a title event's WriteEventResponse to listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class WriteTitleEventResponseSignal
	: Signal<WriteEventResponse>
{}
