/*
 * Strange signal that carries a PlayFab ConfirmPurchaseResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class ConfirmPurchaseResponseSignal
	: Signal<ConfirmPurchaseResult>
{}
