/*
 * Strange signal that carries a PlayFab PayForPurchaseResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class PayForPurchaseResponseSignal
	: Signal<PayForPurchaseResult>
{}
