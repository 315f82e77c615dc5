/*
 * Strange signal that carries a RestoreIOSPurchasesResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class RestoreIOSPurchasesResponseSignal
	: Signal<RestoreIOSPurchasesResult>
{}
