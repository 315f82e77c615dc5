/*
 * Strange signal that carries a PlayFab ValidateIOSReceiptResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class ValidateIOSReceiptResponseSignal
	: Signal<ValidateIOSReceiptResult>
{}
