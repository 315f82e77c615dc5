/*
 * Strange signal that carries the ModifyUserVirtualCurrencyResult after adding currency.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class AddUserVirtualCurrencyResponseSignal
	: Signal<ModifyUserVirtualCurrencyResult>
{}
