/*
 * Strange signal that carries a PlayFab GetTradeStatusResponse to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetTradeStatusResponseSignal
	: Signal<GetTradeStatusResponse>
{}
