/*
 * Strange signal that carries the ModifyUserVirtualCurrencyResult after subtracting currency.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class SubtractUserVirtualCurrencyResponseSignal
	: Signal<ModifyUserVirtualCurrencyResult>
{}
