/*
 * Strange signal that carries a PlayFab GetTitleDataResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetTitleDataResponseSignal
	: Signal<GetTitleDataResult>
{}
