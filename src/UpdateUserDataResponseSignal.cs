/*
 * Strange signal that carries a PlayFab UpdateUserDataResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class UpdateUserDataResponseSignal
	: Signal<UpdateUserDataResult>
{}
