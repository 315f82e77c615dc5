/*
 * Strange signal that carries a GetCharacterInventoryResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetCharacterInventoryResponseSignal
	: Signal<GetCharacterInventoryResult>
{}
