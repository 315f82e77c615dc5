/*
 * Strange signal that carries a PlayFab GetPlayerTradesResponse to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetPlayerTradesResponseSignal
	: Signal<GetPlayerTradesResponse>
{}
