/*
 * Strange signal that carries a ValidateGooglePlayPurchaseResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class ValidateGooglePlayPurchaseResponseSignal
	: Signal<ValidateGooglePlayPurchaseResult>
{}
