/*
 * Strange signal that carries a player event's WriteEventResponse to listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class WritePlayerEventResponseSignal
	: Signal<WriteEventResponse>
{}
