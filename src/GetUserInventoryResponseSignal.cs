/*
 * Strange signal that carries a PlayFab GetUserInventoryResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetUserInventoryResponseSignal
	: Signal<GetUserInventoryResult>
{}
