/*
 * Strange signal that carries a PlayFab OpenTradeResponse to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class OpenTradeResponseSignal
	: Signal<OpenTradeResponse>
{}
