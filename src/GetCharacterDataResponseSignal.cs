/*
 * Strange signal that carries a PlayFab GetCharacterDataResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetCharacterDataResponseSignal
	: Signal<GetCharacterDataResult>
{}
