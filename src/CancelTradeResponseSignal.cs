/*
 * Strange signal that carries a PlayFab CancelTradeResponse to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class CancelTradeResponseSignal
	: Signal<CancelTradeResponse>
{}
