/*
 * Strange signal that carries read-only character data as a GetCharacterDataResult.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetCharacterReadOnlyDataResponseSignal
	: Signal<GetCharacterDataResult>
{}
