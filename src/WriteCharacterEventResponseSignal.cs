/*
 * Strange signal that carries a character event's WriteEventResponse to listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class WriteCharacterEventResponseSignal
	: Signal<WriteEventResponse>
{}
