/*
 * Strange signal that carries a PlayFab GetPurchaseResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetPurchaseResponseSignal
	: Signal<GetPurchaseResult>
{}
