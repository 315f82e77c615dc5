/*
 * Strange signal that carries a PlayFab StartPurchaseResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class StartPurchaseResponseSignal
	: Signal<StartPurchaseResult>
{}
