/*
 * Strange signal that carries a ValidateAmazonReceiptResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class ValidateAmazonIAPReceiptResponseSignal
	: Signal<ValidateAmazonReceiptResult>
{}
