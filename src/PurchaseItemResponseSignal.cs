/*
 * Strange signal that carries a PlayFab PurchaseItemResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class PurchaseItemResponseSignal
	: Signal<PurchaseItemResult>
{}
