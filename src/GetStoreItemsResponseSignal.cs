/*
 * Strange signal that carries a PlayFab GetStoreItemsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetStoreItemsResponseSignal
	: Signal<GetStoreItemsResult>
{}
