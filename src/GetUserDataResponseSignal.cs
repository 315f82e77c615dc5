/*
 * Strange signal that carries a PlayFab GetUserDataResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetUserDataResponseSignal
	: Signal<GetUserDataResult>
{}
