/*
 * Strange signal that carries a PlayFab AcceptTradeResponse to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class AcceptTradeResponseSignal
	: Signal<AcceptTradeResponse>
{}
